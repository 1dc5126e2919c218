using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Represents a generic expression cell binder.  This is used for any basic type that an
	/// expression can evaluate to.
	/// </summary>
	internal class ConfigurableStepBasicExprCellBinder : ExprTextBoxPropertyPanelCellBinder
	{
		/// <summary>
		/// Bit set of allowed evaluation types, turned into an EvaluationTypes object each time
		/// arguments are requested.
		/// </summary>
		private readonly int mTypes;
		private readonly NationalInstruments.TestStand.Interop.API.PropertyRepresentations[] mAllowedRepresentations;
		private readonly bool mAllowEmpty;
		private readonly string mDisplayName;
		private readonly NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_CheckExpressionEventHandler mCheckExpr;

		// Because the highlight yellow doesn't work properly from this non-default specifier, do it manually
		private ConfigurableStepUserControl mParent;
		private IPropertySpecifier mDefaultSpecifier;

		/// <summary>
		/// Property: DisplayName
		/// Returns the display name of this cell.
		/// </summary>
		public string DisplayName { get { return mDisplayName; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConfigurableStepBasicExprCellBinder(IPropertySpecifier propSpecifir, string commandDescription, string displayName, int types,
			Interop.API.PropertyRepresentations[] allowedRepresentations, bool allowEmpty,
			ConfigurableStepUserControl parent, IPropertySpecifier defaultSpecifer,
			NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_CheckExpressionEventHandler checkExpr = null) :
			base(propSpecifir, commandDescription)
		{
			mTypes = types;
			mAllowedRepresentations = allowedRepresentations;
			mAllowEmpty = allowEmpty;
			mDisplayName = displayName;
			// Default-value highlighting is turned off here because the tooltip handler below
			// reports the use-default state instead.
			HighlightNonDefaultValues = false;
			mCheckExpr = checkExpr;
			mParent = parent;
			mDefaultSpecifier = defaultSpecifer;

			ControlCreated += new ControlCreatedEventHandler(ControlCreatedHandler);
		}

		protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
		{
			base.OnGetEvaluationArgs(e);
			e.EvaluationArgs.AllowEmpty = mAllowEmpty;
			// The same representation list restricts both scalar results and array elements, so an
			// array of a disallowed representation is rejected too.
			e.EvaluationArgs.ValidEvaluationTypes = Panel.Engine.NewEvaluationTypes(mTypes);
			e.EvaluationArgs.ValidEvaluationTypes.AllowedRepresentations = mAllowedRepresentations;
			e.EvaluationArgs.ValidEvaluationTypes.AllowedArrayRepresentations = mAllowedRepresentations;
		}

		private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
		{
			// The created control is assumed to be a TSExprTextBox; any other control type fails
			// on the event subscription.
			TSExprTextBox box = e.Control as TSExprTextBox;
			box.CommittedValue += ComittedValueHandler;

			if (mCheckExpr != null)
			{
				box.CheckExpressionEvent += mCheckExpr;
			}
		}

		/// <summary>
		/// After a committed edit the parameter panel is refreshed, because other rows may depend
		/// on this expression's value.
		/// </summary>
		private void ComittedValueHandler(object sender, EventArgs e)
		{
			// This is the only reason there's a difference between this and BasicExprCellBinder.
			ExprPropertySpecifier specifier = PropertySpecifier as ExprPropertySpecifier;
			if (specifier != null)
			{
				specifier.InvalidatedAndRefreshParameterPanel();
			}
		}

		/// <summary>
		/// Overrides PropertyPanelCellBinder.GetToolTip to hook up the check boxes to tool tips.
		/// </summary>
		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			string toolTip;
			// When the use-default box is checked the parent supplies the tooltip; otherwise the
			// base tooltip is used.
			if (!mParent.ShowTooltipInformationIfDefaultCheckboxChecked(mDefaultSpecifier, out toolTip, out showAtCursor))
			{
				toolTip = base.GetToolTip(propertySource, out showAtCursor);
			}
			return toolTip;
		}
	}
}
