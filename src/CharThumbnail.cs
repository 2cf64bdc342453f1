/*
 * Fills a character thumbnail from a BoxHeroInfo. It picks an atlas by hero ID range, applies
 * per-sprite sizes to the image and to the parent scale object, and tints the frame by attribute
 * code. SetThumbnailInfo does the work and calls SettingAttributeColor as its last step.
 */
using UnityEngine;

public class CharThumbnail : MonoBehaviour
{
	public UITiledSprite mCharImg;

	public GameObject mCharScale;

	public UISprite mFrame;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetThumbnailInfo(BoxHeroInfo boxinfo)
	{
		string atlasName = string.Empty;
		// Integer division groups IDs by thousands: 1005 / 1000 = 1 selects "samplechar", while
		// 2010 gives 2 and falls to "HeroAtlas".
		switch (boxinfo.mHeroID / 1000)
		{
		case 1:
			atlasName = "samplechar";
			break;
		default:
			atlasName = "HeroAtlas";
			break;
		}
		// one holds the image size and one2 the scale of mCharScale. A sprite name that matches
		// none of the cases below leaves both at Vector3.one.
		Vector3 one = Vector3.one;
		Vector3 one2 = Vector3.one;
		if (boxinfo.mSpriteName == "samplechar_01")
		{
			one.x = 158f;
			one.y = 155f;
			one.z = 1f;
			one2.x = 0.6728922f;
			one2.y = 0.6543593f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_02")
		{
			one.x = 134f;
			one.y = 127f;
			one.z = 1f;
			one2.x = 0.7919839f;
			one2.y = 0.7998906f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_03")
		{
			one.x = 166f;
			one.y = 159f;
			one.z = 1f;
			one2.x = 0.6496295f;
			one2.y = 0.662314f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_04")
		{
			one.x = 156f;
			one.y = 159f;
			one.z = 1f;
			one2.x = 0.687284f;
			one2.y = 0.6623144f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_05")
		{
			one.x = 137f;
			one.y = 139f;
			one.z = 1f;
			one2.x = 0.7873072f;
			one2.y = 0.7623706f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_06")
		{
			one.x = 109f;
			one.y = 107f;
			one.z = 1f;
			one2.x = 1f;
			one2.y = 1f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_07")
		{
			one.x = 162f;
			one.y = 168f;
			one.z = 1f;
			one2.x = 0.6746194f;
			one2.y = 0.6247931f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_08")
		{
			one.x = 142f;
			one.y = 136f;
			one.z = 1f;
			one2.x = 0.7623603f;
			one2.y = 0.7873826f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_09")
		{
			one.x = 159f;
			one.y = 141f;
			one.z = 1f;
			one2.x = 0.6872838f;
			one2.y = 0.7498618f;
			one2.z = 1f;
		}
		else if (boxinfo.mSpriteName == "samplechar_10")
		{
			one.x = 139f;
			one.y = 130f;
			one.z = 1f;
			one2.x = 0.7872658f;
			one2.y = 0.8249035f;
			one2.z = 1f;
		}
		// Assigns the loaded atlas whose name matches to the sprite.
		UIAtlas uIAtlas = GameManager.instance.GetAtlasName(atlasName);
		// When no atlas is found, the image keeps the atlas it already had, yet the sprite name is
		// still set below.
		if (uIAtlas != null)
		{
			mCharImg.atlas = uIAtlas;
		}
		mCharImg.spriteName = boxinfo.mSpriteName;
		mCharImg.transform.localScale = one;
		mCharScale.transform.localScale = one2;
		SettingAttributeColor(boxinfo.mAttribute);
	}

	private void SettingCharImg()
	{
	}

	private void SettingAttributeColor(string attri)
	{
		// Channel values are written on a 0–255 scale and divided by num to give the 0–1 range
		// Color expects, e.g. 95 / 255 ≈ 0.37.
		float num = 255f;
		switch (attri)
		{
		case "F":
			mFrame.color = new Color(255f / num, 95f / num, 52f / num);
			break;
		case "W":
			mFrame.color = new Color(55f / num, 243f / num, 24f / num);
			break;
		case "T":
			mFrame.color = new Color(33f / num, 184f / num, 255f / num);
			break;
		case "L":
			mFrame.color = new Color(255f / num, 191f / num, 89f / num);
			break;
		case "D":
			mFrame.color = new Color(232f / num, 75f / num, 250f / num);
			break;
		// Any other code, including null or empty, gets this fallback tint.
		default:
			mFrame.color = new Color(254f / num, 134f / num, 210f / num);
			break;
		}
	}
}
