/*
 * Abstract loading step: a coroutine plus its reported progress and completion.
 */
using System.Collections;

public abstract class LoadingAction
{
    public abstract float progress { get; }
    public abstract bool isDone { get; }

    public abstract IEnumerator GetAction();
}
