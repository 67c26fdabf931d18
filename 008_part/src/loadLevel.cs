/*
 * Button handler that hides the panel named after this object, then shows Game_LevelPanel.
 */
using UnityEngine;

public class loadLevel : MonoBehaviour
{
    public void onClick()
    {
        UIManager.instance.HidePanel(this.gameObject.name, false);
        UIManager.instance.ShowPanel("Game_LevelPanel");
    }
}
