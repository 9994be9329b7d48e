namespace Sns.Command
{
	/// <summary>
	/// Posts text with the photo file at the path in photo.
	/// </summary>
	public abstract class UploadCmd : SnsCmd
	{
		public string text = null;
		public string photo = null;
		
		public UploadCmd(SnsContext context, string cmdApi)
			:base(context, cmdApi)
		{
			// do nothing
		}
	}
}
