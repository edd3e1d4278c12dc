/*
 * A second feedback surface with progress start, show, close and end calls, a cancel request and
 * state, status and storm text updates, and message display.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEngineFeedbackEx
	{
		bool CalculationCompleted { get;}
		bool DisplayMessages { get; set; }
		bool IsCancelled { get;}
		string Text { get; set; }

		void StartProgress();
		/// <summary>
		/// Takes step and total counts plus an int hasData.
		/// </summary>
		void ShowProgress(int step, int total, int hasData);
		void CloseProgress();
		bool CancelCalculation();
		void EndProgress();
		string GetStatus();
		void Refresh();
		void ShowMessage(string prompt, string title);
		void UpdateLabelFormName(string formLabel);
		void UpdateStatus(string statusMessage);
		void UpdateStatusBars(string status);
		void UpdateStorm(string storm);
	}
}
