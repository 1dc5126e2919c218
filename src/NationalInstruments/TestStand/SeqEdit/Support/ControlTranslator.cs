namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Translates the strings of one control's resource category through the translator of the panel that holds it.
	/// </summary>
	public class ControlTranslator : ITranslator
	{
		private readonly string mResourceStringCategory;
		private readonly ITranslator mParentTranslator;

		public ControlTranslator(string resourceStringCategory, ITranslator parentTranslator)
		{
			mResourceStringCategory = resourceStringCategory;
			mParentTranslator = parentTranslator;
		}

		public string Translate(string text)
		{
			return mParentTranslator.Translate(text, mResourceStringCategory);
		}

		public string Translate(string text, string resourceStringCategory)
		{
			return mParentTranslator.Translate(text, resourceStringCategory);
		}

		public string ResourceStringCategory
		{
			get { return mResourceStringCategory; }
		}
	}
}
