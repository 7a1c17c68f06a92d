/*
 * Hat picker that shows one hat prefab at a time as a child of this object. RightSelect and
 * LeftSelect step through the list and stop at either end. The chosen index and instance are
 * static, so they persist beyond this component; Start destroys any previous instance and shows
 * the current index again.
 */
using UnityEngine;

public class scr_Hats : MonoBehaviour
{
    public GameObject[] allHats;
    /// <summary>
    /// Must have at least as many entries as allHats, since both are indexed by hatSelected.
    /// </summary>
    public string[] allHatNames;

    public static int hatSelected = 0;

    public static GameObject hatSelectedGameObject;
    private GameObject hatText;

    // Use this for initialization
    void Start () {
        hatText = GameObject.Find("Hat_Name");
        ChangeHat();

    }
	
	private void ChangeHat()
	{
		if (hatSelectedGameObject != null)
		{
		Destroy(hatSelectedGameObject);
		}
		if (hatText != null)
		{
		hatText.GetComponent<UnityEngine.UI.Text>().text = allHatNames[hatSelected];
		}
		
        GameObject newHat = Instantiate(allHats[hatSelected]);
        hatSelectedGameObject = newHat;

        // Parenting and zeroing the local transform seat the hat exactly at this object's origin.
        newHat.transform.parent = gameObject.transform;
        newHat.transform.localPosition = Vector3.zero;
        newHat.transform.localRotation = Quaternion.identity;
	}

    public void RightSelect()
    {
        if(hatSelected < allHats.Length -1)
        {
            hatSelected++;
            ChangeHat();          
        }    
    }

    public void LeftSelect()
    {
        if(hatSelected > 0)
        {
            hatSelected--;
            ChangeHat();
        }

    }
}
