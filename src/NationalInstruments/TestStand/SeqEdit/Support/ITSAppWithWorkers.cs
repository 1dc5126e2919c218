namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for ITSAppWithWorkers.
	/// </summary>
	public interface ITSAppWithworkers:ITSApplication
	{
		/// <summary>
		/// A false return means no worker was counted, and DecrWorkerCount must then not be called
		/// for it.
		/// </summary>
		bool IncrWorkerCount();
		void DecrWorkerCount();
	}
}
