/*
 * Forwards health fractions to the UIManager on the object named Canvas, which is looked up in
 * Awake.
 */
using UnityEngine;

public class PlayerHealthUpdate : MonoBehaviour, IHealthUpdate
{
    private UIManager _uim;

    void Awake()
    {
        _uim = GameObject.Find("Canvas").GetComponent<UIManager>();
    }

    public void HealthUpdate(float amount)
    {
        _uim.UpdateHealth(amount);
    }
}
