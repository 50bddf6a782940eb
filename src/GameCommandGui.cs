using UnityEngine;

[ExecuteInEditMode]
public class GameCommandGui : MonoBehaviour
{
	public GUISkin guiSkin;
	public Texture archerTexture;
	public Texture axTexture;
	public Texture javelinTexture;
	public TowerBehavior archerTower;
	public TowerBehavior axTower;
	public TowerBehavior javelinTower;
//solving OnGUI scaling issue
public float nativeVerticalResolution = 1200.0f;
    [System.Serializable]
    private class Tower
    {
       public string name;
       public Texture texture;
       public TowerBehavior tower;
    }


	private GUIStyle thumbnailStyle;
	
	void Start()
	{
		if (!guiSkin)
		{
			Debug.LogError("GUISkin not defined for GameCommandGUI.  Will use default skin.");
		}
		else
		{
			// If no skin is set, OnGUI gives the buttons the default skin's button style.
			thumbnailStyle = guiSkin.FindStyle("ThumbnailButton");
		}
	}
	
	void OnGUI()
	{
		//Can scaling so everything is drawn based on a fixed screen height
		if (guiSkin)
		{
			GUI.skin = guiSkin;
		}
		else
		{
			thumbnailStyle = GUI.skin.button;
		}

		DrawTowerToolbar();

		// The matrix is set after the toolbar is drawn, and each OnGUI call starts unscaled, so the
		// toolbar and its tooltip keep screen pixels.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3(Screen.height / nativeVerticalResolution, Screen.height / nativeVerticalResolution, 1));
	}
	
	void DrawTowerToolbar()
	{
		int centerY = Screen.height / 2;

		int boxHeight = 217;
		// Centres the 217-pixel group vertically on the screen.
		int groupY = centerY - boxHeight / 2;

		GUI.BeginGroup(new Rect(10, groupY, 74, boxHeight), string.Empty, "LightBox");

		if (GUI.Button(new Rect(5, 5, 64, 64), new GUIContent(archerTexture, "Archer"), thumbnailStyle))
		{
			SpawnTower(archerTower);
		}

		if (GUI.Button(new Rect(5, 74, 64, 64), new GUIContent(axTexture, "Ax Thrower"), thumbnailStyle))
		{
			SpawnTower(axTower);
		}

        if (GUI.Button(new Rect(5, 143, 64, 64), new GUIContent(javelinTexture, "Javelin Thrower"), thumbnailStyle))
        {
            SpawnTower(javelinTower);
        }

        GUI.EndGroup();

		//draw tool tip after the group so it's not clipped and is drawn on top
		if (GUI.tooltip != string.Empty)
		{
			// Without a skin, the default skin's label style draws it.
			GuiUtils.ShowTooltip(GUI.tooltip, guiSkin ? guiSkin.FindStyle("Tooltip") : GUI.skin.label);
		}
	}
	
	void SpawnTower(TowerBehavior tower)
	{
		// Each click clones the prefab; the copy stays disabled until PlaceableTower finishes
		// placing it.
		TowerBehavior inst = (TowerBehavior)Instantiate(tower);
		inst.gameObject.AddComponent<PlaceableTower>();
		inst.enabled = false;
	}
}
