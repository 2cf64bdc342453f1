using UnityEngine;

/// <summary>
/// The friend page. SetMenu("title") opens it; any other menu name leaves it for that page, as
/// PageManager does when a main button is tapped while it is open.
/// </summary>
public class Page_FriendList : MonoBehaviour
{
	private static Page_FriendList s_instance = null;
	public static Page_FriendList instance { get { if( null == s_instance ) { s_instance = FindObjectOfType( typeof( Page_FriendList ) ) as Page_FriendList; if (null == s_instance) { Debug.Log("Fail to get Page_FriendList Manager Instance"); } } return s_instance; } }

	private string mMenuName;

	public void SetMenu(string menu)
	{
		mMenuName = menu;
		if(menu == "title")
		{
			PageManager.instance.SetNowPageName("gomainpage_friend");
			gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
			Page_HeroListBox.instance.SetMenu(menu);
			Page_HeroListBox.instance.ChangePage();
		}
	}
}
