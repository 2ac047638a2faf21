using UnityEngine;

public class SubMenuManager : SingeltonBase<SubMenuManager>
{
    public GameObject background;

    public void EnableBackground()
    {
        background.SetActive(true);
    }
}
