/*
 * One step of a loading chain: started once, then polled for progress until done.
 */
public interface ITask
{
    float Progress { get; }
    bool IsDone { get; }
    void StartTask();
}
