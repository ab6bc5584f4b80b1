/*
 * Draws an immediate-mode GUI that drives the Admob agent: Start creates the agent, and each OnGUI
 * pass turns button clicks and grid changes into agent calls. Banner position, orientation and
 * size are picked by index into string arrays, and the picked entry is parsed by name into the
 * matching enum before it is passed on. Each array entry must therefore spell a member of its enum
 * exactly.
 */
using UnityEngine;

public class AdmobDemoScript : MonoBehaviour {
	private const string AD_ID			= "YOUR_ADMOB_AD_UNIT_ID";

	protected int			positionSel		= 0;
	/// <summary>
	/// Order sets the grid layout only; each name is parsed into BannerPosition, so a name missing
	/// from that enum makes Enum.Parse throw when it is picked.
	/// </summary>
	protected string[]		positionStr		= {"TOP_LEFT", "TOP", "TOP_RIGHT", "BOTTOM_RIGHT", "BOTTOM", "BOTTOM_LEFT", "CENTER"};

	/// <summary>
	/// Starts at index 1 (VERTICAL), but no orientation is sent until the user picks a different
	/// entry.
	/// </summary>
	protected int			oreSel			= 1;
	protected string[]		oreStr			= {"HORIZONTAL", "VERTICAL"};

	protected int			sizeSel			= 1;
	protected string[]		sizeStr			= {"BANNER", "SMART_BANNER"};

	// Use this for initialization
	private void Start() {
		Application.targetFrameRate = 60;
		// Puts the agent on a Plugins object; its calls return without effect unless running on
		// Android.
		AdmobAgent.createInstanceIfNeed();
	}

	private void OnGUI() {
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();

		if(GUILayout.Button("init Banner", GUILayout.Height(30))) {
			AdmobAgent.Instance.initBanner(AD_ID);
		}

		GUILayout.Space(5);

		int tempPosInt = GUILayout.SelectionGrid(positionSel, positionStr, 3);
		// SelectionGrid returns the current index every frame, so only a change triggers a call;
		// clicking TOP_RIGHT moves 0 to 2 and calls setBannerPosition once.
		if(tempPosInt != positionSel) {
			positionSel			= tempPosInt;
			BannerPosition result	= (BannerPosition)System.Enum.Parse(typeof(BannerPosition), positionStr[positionSel]);
			AdmobAgent.Instance.setBannerPosition(result);
		}

		GUILayout.Space(5);
		int tempOreInt = GUILayout.SelectionGrid(oreSel, oreStr, 2);
		if(tempOreInt != oreSel) {
			oreSel			= tempOreInt;
			BannerOrientation result	= (BannerOrientation)System.Enum.Parse(typeof(BannerOrientation), oreStr[oreSel]);
			AdmobAgent.Instance.setBannerOrientation(result);
		}

		GUILayout.Space(5);
		int tempSizeInt = GUILayout.SelectionGrid(sizeSel, sizeStr, 2);
		if(tempSizeInt != sizeSel) {
			sizeSel			= tempSizeInt;
			BannerSize result	= (BannerSize)System.Enum.Parse(typeof(BannerSize), sizeStr[sizeSel]);
			AdmobAgent.Instance.setBannerSize(result);
		}

		GUILayout.Space(5);

		if(GUILayout.Button("delete Banner", GUILayout.Height(30))) {
			AdmobAgent.Instance.deleteBanner();
		}

		GUILayout.Space(5);

		if(GUILayout.Button("init Interstitial", GUILayout.Height(30))) {
			AdmobAgent.Instance.initInterstitial(AD_ID);
		}

		GUILayout.Space(5);

		if(GUILayout.Button("start Interstitial Period", GUILayout.Height(30))) {
			AdmobAgent.Instance.startInterstitialPeriod();
		}

		GUILayout.Space(5);

		if(GUILayout.Button("end Interstital Period", GUILayout.Height(30))) {
			AdmobAgent.Instance.endInterstitialPeriod();
		}

		GUILayout.Space(5);

		if(GUILayout.Button("Quit", GUILayout.Height(30))) {
			Application.Quit();
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
}
