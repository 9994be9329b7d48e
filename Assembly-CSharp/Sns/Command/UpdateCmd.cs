namespace Sns.Command
{
	/// <summary>
	/// Posts text only.
	/// </summary>
	public abstract class UpdateCmd : SnsCmd
	{
		public string text = null;
		
		public UpdateCmd(SnsContext context, string cmdApi)
			:base(context, cmdApi)
		{
			// do nothing
		}
	}
}
