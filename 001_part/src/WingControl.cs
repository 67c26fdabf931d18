/*
 * Holds the hero's current wing power-up and its remaining value. SetWingType stores both and
 * shows the effect, ReduceWingValue wears the value down, and CloseWingEffect hides the effect and
 * returns to WING_NONE. effect is indexed by the wing type's integer value minus one, so the type
 * with value 1 uses effect[0].
 */
using UnityEngine;

[System.Serializable]
public class WingControl
{
    public float rushSpeed;
    public float rushHeight;
    public float rushDistance;

    public GameObject[] effect;

    private WingType wingType;
    private float wingValue;

    /// <summary>
    /// Sets only the type; wingValue keeps whatever it held.
    /// </summary>
    public void Initalization()
    {
        wingType = WingType.WING_NONE;
    }

    public void SetWingType(WingType type, float value)
    {
        wingType = type;
        wingValue = value;
        StartWingEffect(wingType);
    }

    public void ReduceWingValue(float value)
    {
        // The wing ends once the value reaches 0 or below; for example 5 reduced by 2 closes on
        // the third call, at -1.
        wingValue -= value;

        if (wingValue <= 0)
        {
            CloseWingEffect();
        }
    }

    public void CloseWingEffect()
    {
        // ResetWingEffect reads the type before it is cleared, so these lines must stay in this
        // order.
        wingValue = 0;
        ResetWingEffect(wingType);
        wingType = WingType.WING_NONE;
    }

    void StartWingEffect(WingType type)
    {
        if (effect[((int)type) - 1] != null)
        {
            effect[((int)type) - 1].SetActive(true);
        }

        if (type == WingType.WING_RUSH)
        {
            // For rush, plays the change animation and queues the stay loop on the body, and on
            // the wing when it has that clip. It then turns off the player collider, turns on the
            // boss target and lifts the model by rushHeight along the hero's up.
            Player.self.modelControl.PlayChange();
            Player.self.modelControl.ani.PlayQueued(Player.self.modelControl.changeStayName);

            if (Player.self.modelControl.wingAni != null&&
                Player.self.modelControl.CheckWingAnimation(Player.self.modelControl.changeStayName))
            {
                Player.self.modelControl.wingAni.PlayQueued(Player.self.modelControl.changeStayName);  
            }

            Player.self.playerCollider.SetActive(false);
            Player.self.bossTarget.SetActive(true);
            Player.self.modelControl.transform.localPosition += Player.self.transform.up * rushHeight;
        }
    }

    void ResetWingEffect(WingType type)
    {
        if (effect[((int)type) - 1] != null)
        {
            // The protect effect stays on while the ITEM_PROTECT item is in use.
            if (type == WingType.WING_PROTECTED)
            {
                if (!ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_PROTECT))
                {
                    effect[((int)type) - 1].SetActive(false);
                }
            }
            else
            {
                effect[((int)type) - 1].SetActive(false);
            }
        }

        if (type == WingType.WING_RUSH)
        {
            // Undoes the rush changes made in StartWingEffect and puts the model back at the
            // hero's origin before SetPlayerHurt.
            Player.self.playerCollider.SetActive(true);
            Player.self.bossTarget.SetActive(false);
            Player.self.modelControl.transform.localPosition = Vector3.zero;

            Player.self.modelControl.SetPlayerHurt();
        }
    }

    public bool CheckWingType(WingType type)
    {
        return wingType == type;
    }

    public float GetWingValue()
    {
        return wingValue;
    }
}
