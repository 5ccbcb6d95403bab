namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Manages the elements in a project container
	/// </summary>
	interface StepManager
	{
		/// <summary>
		/// Removes and step or marker from this container
		/// </summary>
		/// <param name="step">Step number to delete</param>
		void DeleteStep(int step);

		/// <summary>
		/// Gets the element of the step number given
		/// </summary>
		/// <param name="step">Step number</param>
		/// <returns>The element in that step number</returns>
		Step GetStep(int step);

		/// <summary>
		/// Gets the number of steps in this container
		/// </summary>
		/// <returns>The total of steps</returns>
		int StepCount();

		/// <summary>
		/// Splits the step at the given position
		/// </summary>
		/// <param name="position">Position to split the step</param>
		/// <returns>The step number at the given position</returns>
		int StepSplit(long position);

		/// <summary>
		/// Moves a marker of the current step its next step
		/// </summary>
		/// <param name="markerIndex">Container entity marker index</param>
		/// <param name="newPosition">New position of the marker</param>		
		void ResizeStepMarker(int markerIndex, long newPosition);

		/// <summary>
		/// Resizes the step indicating the position and the new step size.
		/// If the new size is a valid size it grow or shrink the preceding or succeeding step
		/// depending on the parameter from.
		/// </summary>
		/// <param name="step">Step number to resize</param>
		/// <param name="newSize">New step size</param>
		/// <param name="from">Position where to resize the step</param>
		void ResizeStep(int step, long newSize, StepPosition from);
	}
}
