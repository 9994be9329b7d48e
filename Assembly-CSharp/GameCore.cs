/*
 * Runs one timed stage: a countdown, a blinking warning board and looping sprint audio in the last
 * seconds, pause and resume, and the result screens. Play starts stopped, and StartGame and
 * StopGame toggle a shared flag while reactivating or freezing tagged actors. Success, or the
 * timer reaching zero, calls Success or Faild, which freeze play and build a result panel. The
 * success path scores the run from RateManager points, writes the best time, star rating and
 * next-stage unlock to the Stage table, and animates the numbers. Handlers such as OnRestart,
 * OnNext and OnSound change scenes or settings, and each outcome is sent as an analytics event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Entity;
using UnityEngine;

public class GameCore : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene loads: only the first OnApplicationPause of the whole app run
    /// is ignored, not the first one of each stage.
    /// </summary>
    private static bool isFirstPause = true;
    public Camera mainCamera;
    public Transform spawnPosition;
    public AudioSource music;
    public GameObject corePanel;
    public GameObject pausePanel;
    public GameObject successPanel;
    public GameObject failPanel;
    public GameObject InputPanel;
    public AudioClip EndSound;
    public AudioClip SprintTimeSound;
    /// <summary>
    /// Pause panel, built on the first pause and reused afterwards.
    /// </summary>
    private GameObject pause = null;

    // Core
    private UILabel remainLabel;
    private UISprite captureSprite;
    private UISprite board_Red;
    private UISprite board_Yellow;
    /// <summary>
    /// Stage length in seconds; remain starts from this value, and the finish record is timeout
    /// minus remain.
    /// </summary>
    public float timeout = 100.0f;
    public int stage = 1;
    private UIFilledSprite Light_StandBright;

    //Switch Board
    private float changeTime;
    private float remain;
    private bool isShowFail = false;
    private bool isSprintTime = false;
    private bool isTimeOver = false;
    private bool isPass = false;
    private bool isFailed = false;
    /// <summary>
    /// Cleared on success, failure and pause, so the warning board stops blinking and stays on red.
    /// </summary>
    private bool isChangeAlpha = true;

    //Red Light board
    private float alpha = 255;
    private float beat = 0;
    private float beat2 = 0;
    
    //Yellow Light board
    private float sprintTime = 10f;

    /// <summary>
    /// Stays true until StartGame runs; the timer only counts down while it is false.
    /// </summary>
    private bool isStopGame = true;
    /// <summary>
    /// StopGame fills this with the actors it froze, and StartGame reactivates them and clears it.
    /// </summary>
    public List<GameObject> StopObjects = new List<GameObject>();

    //友盟
    private String stageNO;


    /// <summary>
    /// 设置对象的父亲节点
    /// </summary>
    /// <param name="parent">父节点</param>
    /// <param name="child">子节点</param>
    /// <param name="isRemainLocal">是否保留localPosition、localEulerAngles、localScale</param>
    private void AttachChild(Transform parent, Transform child, bool isRemainLocal)
    {
        // Assigning parent keeps the world transform and recomputes the local values, so they are
        // saved first and restored afterwards to keep the prefab's authored layout under the new
        // parent.
        Vector3 pos = child.localPosition;
        Vector3 eAngle = child.localEulerAngles;
        Vector3 scale = child.localScale;
        
        child.parent = parent;
        
        if (isRemainLocal)
        {
            child.localPosition = pos;
            child.localEulerAngles = eAngle;
            child.localScale = scale;
        }
    }

    private GameObject SetupPrefab(GameObject prefab, Transform parentTransform, GameObject tweenTarget)
    {
        GameObject p = Instantiate(prefab) as GameObject;
        AttachChild(parentTransform, p.transform, true);
        // Passing true includes inactive children, so every button in the instance gets its
        // tweenTarget set.
        UIButtonSendMessage[] btns = p.GetComponentsInChildren<UIButtonSendMessage>(true);
        foreach (UIButtonSendMessage btn in btns) {
            btn.tweenTarget = tweenTarget;
        }
        return p;
    }

    private float CalculateBeat(float remain, float maxRemain)
    {
        CenterSpace.Free.NormalDist norm = new CenterSpace.Free.NormalDist(maxRemain * 0.5f, maxRemain);
        return (float) norm.CDF(remain);
    }
    
    public void Success()
	{
		isChangeAlpha = false;
		// Only while the sprint loop is playing and the end sound has not started: the looping
		// clip and its loop flag are cleared.
		if(isSprintTime && !isTimeOver){
		audio.clip = null;
		audio.loop = false;
		}

		ResultAction(stageNO, "" +  SwitchTool.Result.Success);


        // isPass makes IsEnd true and stops OnRestart, OnBack and OnNext from reporting Cancel.
        isPass = true;
        SetupSuccessPanel();
        StopGame();		
	}
	
	public void Faild()
	{
		isChangeAlpha = false;
		ResultAction(stageNO, "" + SwitchTool.Result.Fail);
		
        isFailed = true;
        StopGame();
        // The fail panel appears two seconds later through DidFail, whereas success builds its
        // panel at once.
        StartCoroutine(DidFail());
	}

    public bool IsStopGame
    {
        get { return isStopGame; }
    }

    public bool IsFail
    {
        get
        {
            // Set only by the timeout branch of FixedUpdate, so a Faild call from anywhere else
            // leaves it false.
            return isShowFail;
        }
    }

    public bool IsEnd
    {
        get { return isPass || isFailed; }
    }

    public void StartGame()
    {
        if (music.enabled)
        {
            music.Play();
        }
        InputPanel.active = true;
        // Cleared before StopObjects are reactivated, so OnEnable handlers on them, such as
        // GameRateMax's, already see the game as running.
        isStopGame = false;
        foreach (GameObject obj in StopObjects)
        {
            obj.active = true;
            // StopGame deactivated FattyGirl actors and disabled their child animator, but left
            // Prince actors active with only their animation stopped, so each tag is restored in
            // its own way.
            if (obj.tag == "FattyGirl")
            {
                tk2dAnimatedSprite ani = obj.GetComponentInChildren<tk2dAnimatedSprite>();
                ani.enabled = true;
            }
            if (obj.tag == "Prince")
            {
                tk2dAnimatedSprite ani = obj.GetComponent<tk2dAnimatedSprite>();
                ani.Play();
            }
        }

       // StopGame copies a fill value into this sprite; starting play resets it to empty.
       Light_StandBright.fillAmount = 0;
        
        StopObjects.Clear();

    }

    public void StopGame()
    {
        if (music.enabled)
        {
            music.Pause();
        }
        InputPanel.active = false;
        // Cleared first so that repeated stops do not pile up old entries.
        StopObjects.Clear();
        isStopGame = true;
        GameObject[] objs;
        objs = GameObject.FindGameObjectsWithTag("FattyGirl");
        foreach (GameObject obj in objs)
        {
            if (obj.active)
            {
                StopObjects.Add(obj);
            }
            obj.active = false;
            tk2dAnimatedSprite ani = obj.GetComponentInChildren<tk2dAnimatedSprite>();
            ani.enabled = false;
        }
        objs = GameObject.FindGameObjectsWithTag("Prince");
        foreach (GameObject obj in objs)
        {
            if (obj.active)
            {
                StopObjects.Add(obj);
            }
            tk2dAnimatedSprite ani = obj.GetComponent<tk2dAnimatedSprite>();
            ani.Stop();
        }
        objs = GameObject.FindGameObjectsWithTag("Prop");
        foreach (GameObject obj in objs)
        {
            if (obj.active)
            {
                StopObjects.Add(obj);
            }
            obj.active = false;
        }

        // Copies the fill of the scene's Light_Stand_Bright_Gobj sprite onto the cached mask
        // sprite.
        Light_StandBright.fillAmount = GameObject.Find("Light_Stand_Bright_Gobj").GetComponent<UIFilledSprite>().fillAmount;

    }

    //游戏视图部分
    private class SuccessEntity
    {
        public GameObject Panel;
        public double CurrentRecord;
        public double Beat;
        public double Rate;
        public bool IsNewRecord;
    }

    void Start()
    {
        // Time.timeScale is global and keeps its value across scene loads, so it is set to 1 at
        // the start of each stage.
        Time.timeScale = 1;
        // RateManager is a static singleton that outlives the scene, so both counters are zeroed
        // per stage before any points are added.
        RateManager.SharedInstance.Reset();
        RateManager.SharedInstance.ResetMax();
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        // Added if missing so the NGUI widgets built under this camera receive input.
        if (mainCamera.GetComponent<UICamera>() == null)
        {
            mainCamera.gameObject.AddComponent<UICamera>();
        }

        // Order matters: remain and the core panel's cached widgets are set here, before
        // FixedUpdate first reads them.
        SetupGame();
        SetupCorePanel();
        Light_StandBright = GameObject.Find("Light_Stand_Bright_Mask").GetComponent<UIFilledSprite>();

        if (audio == null) {
            gameObject.AddComponent<AudioSource>();
        }

		//友盟统计
		stageNO = "Stage" + stage;
		// The launch event carries the current hour of day, for example "14".
		LaunchStageAction(stageNO,"" + DateTime.Now.Hour);
    }


    void FixedUpdate()
    {
        if (!isStopGame)
        {
            // Counts down only while running and clamps at zero, so the checks for exactly 0 below
            // can become true.
            remain -= Time.fixedDeltaTime;
            remain = remain < 0 ? 0 : remain;
        }
        // Checked even while stopped, so a stage whose timeout is at most sprintTime enters the
        // sprint phase on the very first step.
        if (remain <= sprintTime && !isSprintTime)
        {
            if (SprintTimeSound != null)
            {
                audio.clip = SprintTimeSound;
                audio.loop = true;
                audio.Play();
            }
            isSprintTime = true;
        }
        if (remain == 0 && isSprintTime && !isTimeOver)
        {
            if (EndSound != null)
            {
                audio.clip = EndSound;
                audio.loop = false;
                audio.Play();
            }
            isTimeOver = true;
        }
        // On every step where play is stopped during the sprint, the sprint loop is paused;
        // OnResume plays it again.
        if (isSprintTime && isStopGame && !isTimeOver)
        {
            audio.Pause();
        }

        // Rounded for display, so a remain of 9.6 shows as 10.
        remainLabel.text = string.Format("{0}", Mathf.RoundToInt(remain));
        // isShowFail makes the timeout failure fire only once, even though remain stays at 0.
        if (remain == 0 && !isShowFail)
        {
            isShowFail = true;
            Faild();
        }



    }

    void Update()
    {
        // Runs only in the last sprintTime seconds; because the accumulators are frame-based, the
        // blink speed follows the frame rate.
        if (remain <= sprintTime){
        beat += 0.02f;
        changeTime += 0.02f;
        CirculateAlpha();
        }
    }

	
	
    void CirculateAlpha()
    {
		//A Circule
        if (changeTime >= 0.1f && isChangeAlpha)
        {
            // Each time changeTime reaches 0.1 (five Update frames), alpha drops by 30: 255, 225,
            // ... 15, -15, then it wraps back to 255.
            alpha -= 30;
            changeTime = 0;

        }

        if (alpha < 0){
        alpha = 255;
        }
        
        //Light Circle
		if (beat >= 0.5f && isChangeAlpha){
		// beat reaches 0.5 after about 25 frames; the yellow board then shows while beat2 grows
		// for about 26 more frames, after which both reset and red returns, producing a red/yellow
		// blink.
		board_Red.enabled = false;
		board_Yellow.enabled = true;
		beat2 += 0.02f;
		        
		if (beat2 > 0.5f){
		beat = 0;
		beat2 = 0;
		}
        
		}else{
		board_Red.enabled = true;
		board_Yellow.enabled = false;
		}
		
		
		
    }

    /// <summary>
    /// 死亡动画
    /// </summary>
    IEnumerator DidFail()
    {
        yield return new WaitForSeconds(2);
        SetupFailPanel();
    }

    private void SetupGame()
    {
        remain = timeout;
    }

    private GameObject SetupCorePanel()
    {
        GameObject p = SetupPrefab(corePanel, mainCamera.transform, gameObject);
        // The panel is parented under mainCamera, and each of its three anchors is pointed at that
        // camera.
        UIAnchor anchor = p.transform.FindChild("Anchor (TopLeft)").GetComponent<UIAnchor>();
        anchor.uiCamera = mainCamera;
        anchor = p.transform.FindChild("Anchor (BottomLeft)").GetComponent<UIAnchor>();
        anchor.uiCamera = mainCamera;
        anchor = p.transform.FindChild("Anchor (BottomRight)").GetComponent<UIAnchor>();
        anchor.uiCamera = mainCamera;
        // These cached widgets are the ones FixedUpdate, CirculateAlpha and Capture update.
        remainLabel = p.transform.FindChild("Anchor (TopLeft)/RemainLabel").GetComponent<UILabel>();
        captureSprite = p.transform.FindChild("Anchor (BottomRight)/Capture").GetComponent<UISprite>();
        board_Red = p.transform.FindChild("Anchor (TopLeft)/Board_Red").GetComponent<UISprite>();
        board_Yellow = p.transform.FindChild("Anchor (TopLeft)/Board_Yellow").GetComponent<UISprite>();
        return p;
    }
    
    private GameObject SetupPausePanel()
    {
        GameObject p = SetupPrefab(pausePanel, mainCamera.transform, gameObject);
        UILabel label = p.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = stage.ToString();
        return p;
    }

    IEnumerator SuccessAnimation(SuccessEntity entity)
    {
        GameObject obj = entity.Panel;
        double currentRecord = entity.CurrentRecord;
        double beat = entity.Beat;
        double rate = entity.Rate;
        bool isNewRecord = entity.IsNewRecord;

        //友盟统计
        string beatRate = "" + (int)(beat * 100);
        string starCount = "" + rate;
        // Remaining whole seconds: for example, timeout 100 and a record of 36.6 give 100 - 36 - 1
        // = 63.
        string RemainTime = "" + (timeout - (int)currentRecord - 1);
        PassRecordAction(stageNO, beatRate, starCount, RemainTime);
        //新纪录动画标记
        GameObject newRecordSpr = obj.transform.FindChild("Sprite2/Sprite (NewRecord)").gameObject;
        newRecordSpr.active = false;
        //先显示战胜率
        UILabel beatLbl = obj.transform.FindChild("Label/BeatLabel").GetComponent<UILabel>();
        beatLbl.text = string.Format("{0}%", (int)(beat * 100));
        yield return new WaitForSeconds(0.5f);

        //显示通关时间 2秒内显示完
        float animSec = 2.0f;
        float deltaTime = Time.fixedDeltaTime;
        float step = 0;
        float now = 0;
        // The step per tick is sized so the counter reaches the record in about animSec seconds: a
        // 40 s record with a 0.02 s tick gives 0.4 per tick, about 100 ticks.
        step = (float)currentRecord / animSec * deltaTime;
        now = 0;
        UILabel recordLbl = obj.transform.FindChild("Label/RecordLabel").GetComponent<UILabel>();
        while (now < currentRecord)
        {
            recordLbl.text = string.Format("{0}''", (int)now);
            yield return new WaitForSeconds(deltaTime);
            now += step;
        }
        // The exact value is written after the loop, because the last value shown inside it is
        // below the record.
        recordLbl.text = string.Format("{0}''", (int)currentRecord);
        yield return new WaitForSeconds(deltaTime);

        //播放战胜率动画
        animSec = 0.2f;
        float scale = 1.5f;
        // The label grows and then shrinks: with 0.02 s ticks, step is 0.5/0.2*2*0.02 = 0.1, so
        // scale goes from 1.0 to 1.5 in five ticks and back in five, about 0.2 s in all.
        step = (scale - 1.0f) / animSec * 2 * deltaTime;
        now = 1f;
        Vector3 localScale = beatLbl.transform.localScale;
        bool isBack = false;
        while (true)
        {
            beatLbl.transform.localScale = localScale * now;
            yield return new WaitForSeconds(deltaTime);
            now += isBack ? -step : step;
            if (now >= scale)
            {
                isBack = true;
            }
            // now starts at 1 but is raised before this test, so the loop does not end on its
            // first pass; it ends once shrinking brings now back to 1 or below.
            if (now <= 1f)
            {
                break;
            }
        }
        // Restored to the exact original scale, since the last scaled value may have gone below 1.
        beatLbl.transform.localScale = localScale;
        yield return new WaitForSeconds(deltaTime);

        //显示评价划星动画
        step = 0.5f;
        now = 0;
        UIFilledSprite rateSpr = obj.transform.FindChild("Sprite/Bottom/Sprite (YellowStarts)").GetComponent<UIFilledSprite>();
        // One star every 0.5 s: a rate of 3 shows fills of 0, 0.2 and 0.4, then 0.6 after the
        // loop.
        while (now < rate)
        {
            rateSpr.fillAmount = now / 5.0f;
            yield return new WaitForSeconds(step);
            now++;
        }
        rateSpr.fillAmount = (float)rate / 5.0f;
        yield return new WaitForSeconds(step);
        //显示新记录动画
        if (isNewRecord)
        {
            newRecordSpr.active = true;
            Animation comp = newRecordSpr.GetComponent<Animation>();
            comp.Play();
        }

        yield return new WaitForSeconds(0.2f);
        obj.GetComponent<Animation>().Play();
    }

    private GameObject SetupSuccessPanel()
    {
        GameObject p = SetupPrefab(successPanel, mainCamera.transform, gameObject);
        bool isLock = true;
        bool isNewRecord = false;
        double bestRecord = 0;
        double currentRecord = 0;
        double beat = 0;
        double rate = 0;
        
        SqliteDatabase db = new SqliteDatabase();
        db.Open(DBManager.DatabasePath);
        try
        {
            // Returns this stage's row and, if it exists, the next stage's row; dt[0] is treated
            // as this stage.
            string sql = "select * from Stage where Level = {0} or Level = {0}+1";
            DataTable dt = db.ExecuteQuery(string.Format(sql, stage));
            Stage entity = new Stage(dt[0]);
            if (entity != null)
            {
                // Time used, for example 100 - 63.4 = 36.6 s; a stored 0 means there is no record
                // yet, so any finish counts as new.
                currentRecord = timeout - remain;
                if (entity.BestRecord == 0 || currentRecord < entity.BestRecord)
                {
                    isNewRecord = true;
                    entity.BestRecord = currentRecord;
                }
                bestRecord = entity.BestRecord;
                // Share of the possible points that were scored; a value of 1 becomes 0.99, so the
                // display tops out at 99%.
                beat = 1.0 * RateManager.SharedInstance.Point / RateManager.SharedInstance.MaxPoint;
                if (beat == 1)
                {
                    beat -= 0.01;
                }

                // The thresholds are offsets added to maxPoint, best rating first, and the first
                // one met gives 5 - i stars. With example offsets 0, -10, -20, -30, -40, maxPoint
                // 100 and point 85: 85 < 100 and 85 < 90, but 85 >= 80 at i = 2, so rate = 3. If
                // no threshold is met, rate stays 0.
                int[] rateList = {entity.Perfect, entity.Cool, entity.Nice, entity.Good, entity.Bad};
                int point = RateManager.SharedInstance.Point;
                int maxPoint = RateManager.SharedInstance.MaxPoint;
                for (int i = 0; i < rateList.Length; i++)
			    {
                    if (point >= maxPoint + rateList[i]) {
                        rate = rateList.Length - i;
                        break;
                    }
			    }
                // The stored rating only ever rises; a worse run keeps the old stars.
                if (rate > entity.Rate)
                {
                    entity.Rate = rate;
                }

                // InvariantCulture keeps the decimal point a '.' in the SQL text whatever the
                // device locale is.
                db.ExecuteNonQuery(string.Format(System.Globalization.CultureInfo.InvariantCulture, "update Stage set BestRecord={0}, Rate={1} where Level = {2}", 
                    entity.BestRecord, entity.Rate, stage));
            }

            // A second row means a next stage exists, so that stage is unlocked and the Next
            // button is shown.
            if (dt.Rows.Count > 1)
            {
                isLock = false;
                db.ExecuteNonQuery(string.Format("update Stage set Lock=0 where Level = {0}", (stage + 1)));
            }
        }
        finally
        {
            // Closed in finally so that a failed query or a missing row does not leave the
            // connection open.
            db.Close();
        }

        GameObject nextBtn = p.transform.FindChild("Button/Next").gameObject;
        nextBtn.active = !isLock;

        UILabel label = p.transform.FindChild("Label/StageLabel").GetComponent<UILabel>();
        label.text = stage.ToString();
        
        label = p.transform.FindChild("Label/BestRecordLabel").GetComponent<UILabel>();
        // A stored 0 means no record, so placeholder text is shown instead of 0''.
        if (bestRecord == 0)
        {
            label.text = "%";
        }
        else
        {
            label.text = string.Format("{0}''", (int)bestRecord);
        }

        SuccessEntity successEntity = new SuccessEntity();
        successEntity.Panel = p;
        successEntity.CurrentRecord = currentRecord;
        successEntity.Beat = beat;
        successEntity.Rate = rate;
        successEntity.IsNewRecord = isNewRecord;

        // Started by name with the entity as its single argument; SetupSuccessPanel returns while
        // the animation is still running.
        StartCoroutine("SuccessAnimation", successEntity);

        return p;
    }

    private GameObject SetupFailPanel()
    {
        GameObject p = SetupPrefab(failPanel, mainCamera.transform, gameObject);
        bool isLock = true;
        double bestRecord = 0;

        SqliteDatabase db = new SqliteDatabase();
        db.Open(DBManager.DatabasePath);
        try
        {
            // Unlike the success path, this only reads: the next stage's lock state decides
            // whether the Next button is shown.
            string sql = "select * from Stage where Level == {0} or Level == {0}+1";
            DataTable dt = db.ExecuteQuery(string.Format(sql, stage));
            Stage entity = new Stage(dt[0]);
            bestRecord = entity.BestRecord;
            if (dt.Rows.Count > 1)
            {
                Stage nextEntity = new Stage(dt[1]);
                isLock = nextEntity.IsLock;
            }
        }
        finally
        {
            db.Close();
        }

        GameObject nextBtn = p.transform.FindChild("Button/Next").gameObject;
        nextBtn.active = !isLock;

        UILabel label = p.transform.FindChild("Label/StageLabel").GetComponent<UILabel>();
        label.text = stage.ToString();

        label = p.transform.FindChild("Label/BestRecordLabel").GetComponent<UILabel>();
        if (bestRecord == 0)
        {
            label.text = "%";
        }
        else
        {
            label.text = string.Format("{0}''", (int)bestRecord);
        }

        UISprite spr = p.transform.FindChild("Sprite/Center/Sprite (FailText)").GetComponent<UISprite>();
        System.Random r = new System.Random();
        // The upper bound of Next is exclusive, so one of FailText1 to FailText11 is chosen.
        spr.spriteName = string.Format("FailText{0}", r.Next(1, 12));
        spr.MakePixelPerfect();

        return p;
    }

    private void OnApplicationPause()
    {
        if (isFirstPause)
        {
            isFirstPause = false;
            return;
        }
        OnPause();
    }

    private void OnPause()
    {
        // When play is already stopped, for example on a result screen or before the start, no
        // pause panel is shown.
        if (isStopGame)
        {
            //try next chance
            return;
        }
        isChangeAlpha = false;
        if (pause == null)
        {
            pause = SetupPausePanel();
        }
        pause.SetActiveRecursively(true);
        StopGame();
    }

    private void OnResume()
    {
        isChangeAlpha = true;
        // Relies on OnPause having built the panel; StartGame then resumes the actors and the
        // music.
        pause.SetActiveRecursively(false);
        StartGame();
        if (isSprintTime)
        {
            // FixedUpdate paused the sprint loop while play was stopped, so it is played again
            // here.
            audio.Play();
        }
    }

    IEnumerator LoadStage(string stageName)
    {
        // Waits a frame, turns off every camera enabled at that point, loads the Loading scene
        // additively and waits another frame before the full load, so the Loading scene's own
        // cameras draw in the meantime.
        yield return 0;
        foreach (Camera c in Camera.allCameras)
        {
            c.enabled = false;
        }
        Application.LoadLevelAdditive("Loading");
        yield return 0;
        Application.LoadLevel(stageName);
    }

    /// <summary>
    /// A restart before the stage ends is reported as Cancel.
    /// </summary>
    private void OnRestart()
    {
	    isChangeAlpha = true;
        if (!isPass && !isFailed) {
            ResultAction(stageNO, "" + SwitchTool.Result.Cancel);
        }
        string stageName = string.Format("Stage{0}", stage);
        StartCoroutine("LoadStage", stageName);
    }

    private void OnBack()
    {
        if (!isPass && !isFailed) {
            ResultAction(stageNO, "" + SwitchTool.Result.Cancel);
        }

        Application.LoadLevel("SelectStage");
    }

    private void OnNext()
    {
        if (!isPass && !isFailed) {
            ResultAction(stageNO, "" + SwitchTool.Result.Cancel);
        }

        // The next stage's scene is named from stage + 1; for example, stage 3 loads Stage4.
        string stageName = string.Format("Stage{0}", stage + 1);
        StartCoroutine("LoadStage", stageName);
    }

    private void OnSound()
    {
        // Turning music back on only resumes it during play; while play is stopped, StartGame
        // plays it later.
        music.enabled = !music.enabled;
        if (!music.enabled)
        {
            music.Pause();
        }
        else if (!isStopGame)
        {
            music.Play();
        }
    }


    IEnumerator Capture()
    {
        // The capture is requested first, and the indicator sprite is shown a frame later for one
        // second.
        ScreenShot.Capture();
        yield return 0;
        captureSprite.enabled = true;
        yield return new WaitForSeconds(1);
        captureSprite.enabled = false;
    }

    private void OnPhoto()
    {
        StartCoroutine(Capture());
    }
    
    
    //友盟
    private void PassRecordAction(String StageNO, String BeatRate, String StarCount, String RemainTime)
    {
    	if(StageNO != null && BeatRate != null && StarCount != null && RemainTime != null)
    	{
    	    Dictionary<string, string> dicPassDetail = new Dictionary<string, string>();
            dicPassDetail.Add("Beat", BeatRate);
            dicPassDetail.Add("Rate", StarCount);
            dicPassDetail.Add("Remain", RemainTime);
    		// The event name is built from the stageNO field, for example "Stage3Detail"; the
    		// StageNO parameter is only checked for null.
    		UMengSDK.OccurEvent(stageNO +"Detail", dicPassDetail);
    		Debug.Log(stageNO + "details : " + BeatRate);
    	}
    }
    
    private void ResultAction(String StageNO, String Result)
    {
    	if(StageNO != null && Result != null)
    	{
    		Dictionary<string, string> dicResult = new Dictionary<string, string>();
    		dicResult.Add("Result", Result);
	        UMengSDK.OccurEvent(stageNO +"Detail", dicResult);
	        Debug.Log("StageResult : " + Result);
    	}
    }
    
    private void LaunchStageAction(String StageNO, String StartTime)
    {
    	if(StageNO != null && StartTime != null)
    	{
        Dictionary<string, string> dicLaunch = new Dictionary<string, string>();
        dicLaunch.Add("Launch", StartTime);
       	UMengSDK.OccurEvent(stageNO +"Detail", dicLaunch);
       	Debug.Log("LaunchStage  Hour : " + StartTime);
    	}
    }
}
