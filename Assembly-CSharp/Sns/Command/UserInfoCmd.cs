namespace Sns.Command
{
	/// <summary>
	/// Reads the signed-in user's profile into result.
	/// </summary>
	public abstract class UserInfoCmd : SnsCmd
	{
		public UserInfo result = null;
		
		public UserInfoCmd(SnsContext context, string cmdApi)
			:base(context, cmdApi)
		{
			// do nothing
		}
	}
}
