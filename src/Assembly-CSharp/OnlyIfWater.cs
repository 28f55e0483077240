/*
 * Destroys its game object at start unless the save file holds the WATER spell, so it only appears
 * after that.
 */
using UnityEngine;
public class OnlyIfWater : MonoBehaviour
{
    private Game_Data gameData;

    private void Awake()
    {
        this.gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
    }

    private void Start()
    {
        if (!this.gameData.SaveFile().HasSpell("WATER"))
        {
            Destroy(this.gameObject);
        }
    }

    private void Update()
    {
    }
}
