/*
 * Looks up localized strings through the engine's resource strings. Translate(text) and
 * Translate(Control) use the category set at construction; the two-argument overload takes an
 * explicit category.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class Translator : ITranslator
	{
		private readonly string mResourceStringCategory;
		private readonly Engine mEngine;

		public Translator(Engine engine, string resourceStringCategory)
		{
			mEngine = engine;
			mResourceStringCategory = resourceStringCategory;
		}

		/// <summary>
		/// Leaves the category null, so the single-category methods pass null to MiscUtil.
		/// </summary>
		public Translator(Engine engine)
		{
			mEngine = engine;
		}

		public string Translate(string text)
		{
			return MiscUtil.RString(mEngine, mResourceStringCategory, text);
		}

		public string Translate(string text, string resourceStringCategory)
		{
			return MiscUtil.RString(mEngine, resourceStringCategory, text);
		}

		public string ResourceStringCategory => mResourceStringCategory;

		public void Translate(Control c)
		{
			MiscUtil.Translate(mEngine, mResourceStringCategory, c);
		}
	}
}
