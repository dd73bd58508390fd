/*
 * Lights the first n of five star sprites and greys the rest; stars needs at least five elements.
 */
using UnityEngine;

public class RoleStarShower : MonoBehaviour
{
    public UISprite[] stars;

    public void ShowStars(int n)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < n)
            {
                stars[i].spriteName = "星级";
            }
            else
            {
                stars[i].spriteName = "星级灰";
            }
        }
    }
}
