/// <summary>
/// AI state hooks: AIEnter, AIExcute (entity by ref, returns bool), AIExit.
/// </summary>
public interface State
{
	void AIEnter(AIEntity entity);

	bool AIExcute(ref AIEntity entity);

	void AIExit(AIEntity entity);
}
