/*
 * Fills one row of the infinite-scroll ranking with rank, name, formatted score and friend
 * picture, caching pictures by user id in GameManager.FriendImages so rows share them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FacebookRankItem : InfiniteScrollItem
{
	// UI
	public Text		textRank;
	public Text		textName;
	public Text		textScore;
	public RawImage	imagePicture;
	//
	
	private List<ScoreInfo> scoreList;
	private bool isLoadPicture = false;

	public override void UpdateItem (int index, object data)
	{
		// The list comes from the first call only; later calls reuse it.
		if(scoreList == null) {
			scoreList = (List<ScoreInfo>) data;
		}
		
		if(textRank != null) {
			textRank.text = (index + 1).ToString();
		}
		
		if(scoreList != null) {
			
			if(textName != null) {
				textName.text = scoreList[index].name;
			}
			
			if(textScore != null) {
				textScore.text = scoreList[index].score.ToString("#,##0");
			}
			
			// Rows are reused for other indices, so a picture load for the previous index is
			// stopped by name before the new one starts.
			if(isLoadPicture) {
				StopCoroutine("LoadPicture");
			}
			StartCoroutine("LoadPicture", index);
		}
		
	}
	
	IEnumerator LoadPicture(int index)
	{
		isLoadPicture = true;
		
		bool isGetPicture = false;
		
		if(imagePicture != null && GameManager.Instance != null) {
			if(!GameManager.Instance.FriendImages.ContainsKey(scoreList[index].id)) {
				
				FBGraph.LoadFriendImgFromID(scoreList[index].id,
				                            delegate(Texture picture) {
					// Checked again because another row may have cached this id while the request
					// was pending; a null texture is cached too.
					if(!GameManager.Instance.FriendImages.ContainsKey(scoreList[index].id)) {
						GameManager.Instance.FriendImages.Add(scoreList[index].id, picture);	
					}
					
					isGetPicture = true;
				});
				
				while(!isGetPicture) {
					yield return null;
				}
				
			}	
			
			imagePicture.texture = GameManager.Instance.FriendImages[scoreList[index].id];
			
		}
		
	}
	
}
