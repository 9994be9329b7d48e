namespace Sns.Command
{
	/// <summary>
	/// Makes one network's context and commands.
	/// </summary>
	public interface ISnsFactory
	{
		SnsContext CreateContext();
		AuthorizeCmd CreateAuthorizeCmd(SnsContext context);
		UserInfoCmd CreateUserInfoCmd(SnsContext context);
		UploadCmd CreateUploadCmd(SnsContext context);
		UpdateCmd CreateUpdateCmd(SnsContext context);
	}
}
