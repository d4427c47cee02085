/// <summary>
/// Values rise through the stages, from Created = 0 to Returned = 4.
/// </summary>
public enum PathState {
	//! Path has been created but has not been calculated yet
	Created,
	
	//! Path is in the queue to be processed
	PathQueue,
	
	//! Path is being calculated right now
	Processing,
	
	//! Path queue processing completed and now it is in the return queue
	ReturnQueue,
	
	//! Path has been returned by now an will not be processed
	Returned
}
