/*
 * Extends UIButton with two graphics, of which SetActiveState shows exactly one, and a label for
 * the cost.
 */
using UnityEngine;

public class LaboratoryConfirmButton : UIButton
{
    [Header("References")]
    public GameObject buttonActiveGraphic;
    public GameObject buttonInactiveGraphic;
    public UILabel costLabel;

    public void SetActiveState(bool active)
    {
        buttonActiveGraphic.SetActive(active);
        buttonInactiveGraphic.SetActive(!active);
    }
    
    public void SetCost(int cost)
    {
        costLabel.SetText(cost);
    }
}
