/*
 * Fills a sortable value-summary grid with the values each sweep-step parameter will take.
 * GenerateParameterValues collects the step's sweep errors and shows a notice when any parameter
 * would yield more values than the generation limit. It then defers the real work to the UI
 * message loop. The private overload asks SweepLoopUtilities for each parameter's values, appends
 * any error text as a final entry, stores the list per parameter name and sets the row count to
 * the longest list. The grid then reads cells through GetCellValue, CellHasError and
 * CellHasWarning, which use those stored arrays and the per-parameter ParametersInformation flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DragonNet.Utils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using Application = System.Windows.Forms.Application;
using AutoWaitCursor = NationalInstruments.TestStand.TSUtils.AutoWaitCursor;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class SweepLoopValueSummaryTable : SweepLoopTableBaseControl
	{
		/// <summary>
		/// Per parameter name, the generated value strings in row order. When generation reported
		/// an error, its text is the last element.
		/// </summary>
		private readonly Dictionary<string, object[]> mParameterValues;
		/// <summary>
		/// Created on first request and kept for later generations; ResetData leaves it in place.
		/// </summary>
		private SessionManager mSweepSessionManager;

		public SweepLoopValueSummaryTable()
		{
			mParameterValues = new Dictionary<string, object[]>();
			AllowSorting = DefaultBoolean.True;
			AllowFiltering = false;
			AllowClickableHeaders = false;
			AllowCopyingData = false;
			NumberOfLoopVariables = 0;
		}

		private SessionManager GetSweepSessionManager(SequenceContext context, Engine engine)
		{
			return mSweepSessionManager ?? (mSweepSessionManager = new SessionManager(context.Sequence, engine));
		}

		/// <summary>
		/// Only parameter columns are shown, matching NumberOfLoopVariables = 0 set in the
		/// constructor.
		/// </summary>
		protected override bool IncludeLoopVariableColumns => false;

		/// <summary>
		/// Row 0 may show a placeholder instead of a value: the capture-value preview text for
		/// get-value parameters, or the raw first entry for streams. Rows past a parameter's list
		/// return null, so shorter columns stay blank. The dictionary indexer throws if the
		/// parameter has not been generated yet.
		/// </summary>
		protected override object GetCellValue(int rowIndex, int propertyIndex, string propertyName)
		{
			var parameterInformation = ParametersInformation[propertyName];
			var values = mParameterValues[propertyName];

			if (rowIndex == 0)
			{
				if (parameterInformation.IsGetValue)
					return Translator.Translate("CAPTUREVALUE_PREVIEW_STRING");
				if (parameterInformation.IsStream)
					return values[0];
			}

			if (rowIndex < values.Length)
			{
				// The appended error message is shown as is, not run through value formatting.
				if (parameterInformation.HasCardinalityError && rowIndex == values.Length - 1)
					return values[rowIndex];
				return SweepLoopUtilities.GetFormattedValue((string)values[rowIndex], parameterInformation.DataType, parameterInformation.NumericFormat);
			}
			return null;
		}

		protected override bool CellHasError(int rowIndex, int propertyIndex, string propertyName)
		{
			return IsCardinalityErrorValue(rowIndex, propertyName) && !ParametersInformation[propertyName].ErrorIsWarning;
		}

		protected override bool CellHasWarning(int rowIndex, int propertyIndex, string propertyName)
		{
			return IsCardinalityErrorValue(rowIndex, propertyName) && ParametersInformation[propertyName].ErrorIsWarning;
		}

		/// <summary>
		/// True only for the last row of a parameter flagged with a cardinality error, the row
		/// holding the appended message. ErrorIsWarning then picks warning or error styling.
		/// </summary>
		private bool IsCardinalityErrorValue(int rowIndex, string propertyName)
		{
			return (rowIndex == mParameterValues[propertyName].Length - 1) && ParametersInformation[propertyName].HasCardinalityError;
		}

		protected override Color GetLoopVariableBandBackgroundColor()
		{
			return UITheme.DefaultLoopVariableBackgroundColor;
		}

		protected override Color GetLoopVariableColumnBackgroundColor(GridColumn column)
		{
			return (column == OffsetColumn)
				? UITheme.ValueSummaryTableOffsetBackgroundColor
				: base.GetLoopVariableColumnBackgroundColor(column);
		}

		public override void ResetData()
		{
			base.ResetData();
			mParameterValues.Clear();
		}

		public void GenerateParameterValues(PropertyObject stepObject, Engine engine)
		{
			var context = engine.NewEditContext(stepObject, null, out _);
			var sweepErrors = new List<SweepLoopUtilities.SweepErrorInfo>();
			foreach (SweepError sweepError in engine.Utility.GetSweepStepErrors(stepObject, context))
			{
				var sweepErrorInfo = new SweepLoopUtilities.SweepErrorInfo(
					sweepError.SummaryMessage, sweepError.Message, sweepError.Location, sweepError.ParameterIndex,
					sweepError.Type);
				sweepErrors.Add(sweepErrorInfo);
			}

			var parameters = stepObject.GetPropertyObject("Parameters");
			int parametersCount = parameters.GetNumElements();
			bool thereAreTooManyParameterValues = false;
			for (int i = 0; i < parametersCount; i++)
			{
				// Stops at the first parameter over the limit, since one is enough to show the
				// notice. Generation still goes ahead afterwards.
				if (SweepLoopUtilities.GetSweepParameterStrategyEditTimeValuesCount(
						parameters.GetPropertyObjectByOffset(i), context) >
					SweepLoopUtilities.MaximumNumberOfParameterValuesToGenerate)
				{
					thereAreTooManyParameterValues = true;
					break;
				}
			}

			if (thereAreTooManyParameterValues)
			{
				var formattedText = Translator.Translate("PARAMETER_WITH_TOO_MANY_VALUES");
				formattedText = formattedText.Replace("%1", SweepLoopUtilities.MaximumNumberOfParameterValuesToGenerate.ToString());
				formattedText = formattedText.Replace("%2", SweepLoopUtilities.MaximumNumberOfParameterValuesToGenerate.ToString());
				MainTableControl.ShowMessage(MainTableControl.SelectTableToViewDropDownButton, formattedText, MessageType.Information, Placement.AboveTopLeft);
			}

			// Generation is queued with BeginInvoke, so it runs after this call returns, under a
			// wait cursor.
			this.BeginInvoke(new Action(() =>
			{
				//The application needs to handle messages before updating this table
				//otherwise the border and the editor will look wrong
				Application.DoEvents();

				using (new AutoWaitCursor())
					GenerateParameterValues(parameters, context, sweepErrors);
			}));
		}

		private void GenerateParameterValues(PropertyObject parameters, SequenceContext context,
			List<SweepLoopUtilities.SweepErrorInfo> sweepErrors)
		{
			var maxCount = 0;
			var parametersCount = parameters.GetNumElements();
			for (int i = 0; i < parametersCount; i++)
			{
				var parameter = parameters.GetPropertyObjectByOffset(i);
				// The session manager is passed as a factory, so it is only built if the strategy
				// asks for it.
				var values = SweepLoopUtilities.GetStrategyValues(parameter, context,
					() => GetSweepSessionManager(context, context.Engine), sweepErrors, false, false,
					out _, out var hasCardinalityError, out var errorIsWarning, out _, out var error);

				if (!string.IsNullOrEmpty(error))
				{
					values.Add(error);
					ParametersInformation[parameter.Name].HasCardinalityError = hasCardinalityError;
					ParametersInformation[parameter.Name].ErrorIsWarning = errorIsWarning;
				}
				mParameterValues[parameter.Name] = values.ToArray();

				if (values.Count > maxCount)
					maxCount = values.Count;
			}
			// The row count is the longest list. For example, lists of 3 and 5 values give 5 rows,
			// with rows 3 and 4 empty in the shorter column.
			UnboundSource.SetRowCount(maxCount);
		}
	}
}
