/*
 * Sizes the ranking scroll from GameManager's scores, or shows 10 rows with null data when there
 * is no GameManager, and offers a share-link invite.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookRankList : InfiniteScroll
{
	private List<ScoreInfo> scoreList;

	protected override void Start ()
	{
		if(GameManager.Instance!= null && scoreList == null) {
			scoreList = GameManager.Instance.Scores;
			InitItem(scoreList.Count, scoreList);
			
			base.Start ();
		} else {
			InitItem(10, null);
			base.Start ();
		}
	}
	
	public void InviteFriend()
	{
		if(GameManager.Instance != null && GameManager.Instance.IsLogin()) {
			// Only a successful app-link lookup opens the share dialog; an error ends silently.
			FB.GetAppLink((result) => {
				if(string.IsNullOrEmpty(result.Error)) {
					FB.ShareLink(
					new System.Uri(result.Url),
					"Play with <Add Ball>!",
					"New brick breaker game <Add Ball> Lauched. I'm playing game!",
					callback: InviteCallback);
				}
			});
		}
	}
	
	private void InviteCallback(IShareResult result)
	{
	}
		
}
