/*
 * Reads every Stage row on the stage-select screen and updates the scene object named Stage plus
 * its level. Locked stages lose their collider and show a lock sprite, and the star fill shows the
 * stored rating.
 */
using Game.Entity;
using UnityEngine;

public class SelectStage : MonoBehaviour {

    private SqliteDatabase database;
	// Use this for initialization
	void Start () {
        database = new SqliteDatabase();
        string path = DBManager.DatabasePath;
        database.Open(path);
        try
        {
            string sql = "select * from Stage;";
            DataTable dt = database.ExecuteQuery(sql);
            foreach (DataRow row in dt)
            {
                Stage entity = new Stage(row);
                GameObject stageObj = GameObject.Find("Stage" + entity.Level);
                stageObj.collider.enabled = !entity.IsLock;
                GameObject lockObj = stageObj.transform.FindChild("Sprite (Lock)").gameObject;     
                lockObj.active = entity.IsLock;
                UIFilledSprite filledSprite = stageObj.transform.FindChild("FilledSprite (Rate)").GetComponent<UIFilledSprite>();
                // The rating is out of five stars: a rate of 3 gives a fill of 0.6.
                filledSprite.fillAmount = (float)entity.Rate / 5.0f;
            }
        }
        finally
        {
            // Closed in finally even if a row's scene object is missing and the lookup throws.
            database.Close();
        }
	}
}
