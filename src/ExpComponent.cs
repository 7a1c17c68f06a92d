/*
 * When the object dies, this grants its experience reward to every ILevelHandler on the object
 * named Player, and does nothing if no object has that name.
 */
using UnityEngine;

public class ExpComponent : MonoBehaviour, IOnDeath
{
    [Tooltip("The experience reward.")]
    [SerializeField]
    float _experienceReward = 20f;

    public void OnDeath()
    {
        if (GameObject.Find("Player") == null)
            return;
        ILevelHandler[] levelHandler = GameObject.Find("Player").GetComponents<ILevelHandler>();
        if (levelHandler != null)
        {
            foreach (ILevelHandler item in levelHandler)
            {
                item.OnExpGain(_experienceReward);
            }
        }
    }
}
