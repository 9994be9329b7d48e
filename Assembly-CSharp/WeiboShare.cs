/*
 * Share component for Weibo: it supplies a WeiboFactory and the WeiboIcon sprite name.
 */
using Sns.Weibo;

public class WeiboShare : SnsShare
{
	public WeiboShare()
		:base(new WeiboFactory())
	{
		// do nothing
	}
	
	protected override string IconName()
	{
		return "WeiboIcon";			
	}
}
