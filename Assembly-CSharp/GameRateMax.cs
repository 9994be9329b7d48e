/*
 * When enabled during play, adds the positive point values of every GameRate on this object and
 * its children to RateManager's maximum, only once per instance.
 */
using UnityEngine;

public class GameRateMax : MonoBehaviour
{
    bool isAdd = false;
    
    void OnEnable()
    {
        GameCore _game = FindObjectOfType(typeof(GameCore)) as GameCore;
        if (!isAdd && !_game.IsStopGame)
        {
            isAdd = true;
            RateManager rateManager = RateManager.SharedInstance;
            GameRate[] gameRates = GetComponentsInChildren<GameRate>();
            foreach (GameRate gameRate in gameRates)
            {
                if (gameRate.point > 0)
                {
                    rateManager.AddMaxPoint(gameRate.point);
                }
            }
            
        }
    }
    
}
