namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// A path mover driven by GoPathAction: Begin when the state is entered, Step on each fixed
	/// update until it returns true, End when the state is left.
	/// </summary>
	public interface IGoPath
	{
		void Begin(Fsm Fsm);
		
		bool Step(float dTime, Fsm Fsm);
		
		void End(Fsm Fsm);
	}
}
