/// <summary>
/// NotCalculated is 0, so a fresh default reads as not calculated.
/// </summary>
public enum PathCompleteState {
	//! Path has not been completed, is probably calculating or in some queue
	NotCalculated,
	
	//! Path has completed, but an error occured
	Error,
	
	//! The path has been successfully calculated
	Complete,
	
	//! The path was calculated, but no 100% valid, it only got close to the target, this path has the CompleteState set to Partial
	Partial
}
