/*
 * Runs the HUD for one level. It finds the selected player through levelSpawner. A chain of
 * coroutines started in Start moves from the mission-details camera through a fade and a 3-2-1-GO
 * countdown, then releases the player's Rigidbody, starts the level timer and enables the AI cars.
 * Button handlers pause and resume time along with the RCC canvas, swap cameras and control sets
 * for flying, vehicle modes and aiming, and trigger player animations. The win and loss paths
 * share the levelcompleted flag, so once DisplayLevelComplete has run, the time-up and failed
 * screens no longer appear.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.UI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Cameras
{
    public class hudscript : MonoBehaviour
    {

        int tempMiles;
        public GameObject panelcar1;
        public GameObject panelcar2;
        public GameObject panelcar3;
        public GameObject panelcar4;
        public Text milesText;

        public GameObject CarFlyBtn;
        GameObject CarFlyingCanvas;

        public GameObject ObjPickBtn, ObjThrowBtn;
        public GameObject pizzaPickText;
        public GameObject moveToNextPointText;
        public GameObject ThrowBtn;

        public GameObject crosshair;
        public GameObject gameScreen, pauseScreen, rateScreen, levelFailed, timesUp, levelComplete, missionDetails;

        public GameObject bikeControls;
        public GameObject robotControls;
        public GameObject carControls;
        public GameObject heliControls;

        public int reward, levelReward;
        /// <summary>
        /// totalTime is the number of seconds timer counts down from; remTime is overwritten with
        /// it each time timer starts.
        /// </summary>
        public float totalTime = 10, remTime;

        public float totalHealth = 100;

        public AudioSource btnClicked, completeSound, failedSound, rewardSound, hitSound;

        public bool pizzaCheckReached;

        public Text completeReward, hudtext, motivationText, countdown;

        public Image timeBar, healthBar;
        public Text[] CashWallet;

        public GameObject[] GamePlayObjects;

        ImageFader imgFader;
        GameObject missionDetailCamera;
        GameObject mCamera;
        FlyingControl flyCont;
        CameraZoomIn camZoom;
        RCC_CarControllerV3 carController;

        public GameObject lookText;
        public GameObject moveText;
        public GameObject Arrows;

        public GameObject moveImage;

        public GameObject miniMap, zoomCam, SwipeHand;
        GameObject wings;

        public GameObject RCCCanvas;
        bool levelcompleted;
        public Text ScoreText;
        GameObject player;

        public GameObject ParkingBarBG;
        public Image parkingBar;

        // Use this for initialization
        void Awake()
        {
            // Only stores the GameObject from Players, indexed by the selected character.
            // Component lookups on it wait until Start, which runs after every Awake in the scene,
            // including the levelSpawner's, which activates and positions that player.
            player = FindObjectOfType<levelSpawner>().Players[Constants.selectedCharacter].gameObject;
        }
        void OnEnable()
        {
            // A finished rewarded video reloads the level through RestartGameAfterRewarded. The
            // matching removal in OnDisable keeps the static event from calling this component
            // once it is disabled or its scene is gone.
            ConsoliAds.onRewardedVideoAdCompletedEvent += RestartGameAfterRewarded;



        }
        void OnDisable()
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= RestartGameAfterRewarded;
        }
        void Start()
        {
            wings=player.GetComponent<RaceHandler>().wings;
            // Both mileage fields of the player's car are seeded from saved miles.
            player.GetComponent<RCC_CarControllerV3>().miles=gameData.GetMiles() ;
            player.GetComponent<RCC_CarControllerV3>().milesDriven=gameData.GetMiles();
            // Starting the combo counter at zero makes the first accepted PunchBtnPressed call
            // play "punch".
            punchBtnPressedCount = 0;
            // Starts the intro chain: 3 s on the mission camera, 3 s of fade, then 4 s of
            // countdown. The player is released about 10 s of scaled time after Start.
            StartCoroutine(MissionDetailsCameraDisable());
            lookText.SetActive(true);
            moveText.SetActive(true);
            StartCoroutine(touchDisplayDisable());
            ConsoliGSSUtills.hideBanner();
            RobotTransformation.isTransformed = false;

            // Time.timeScale carries over between scenes, and a previous scene may have left it at
            // 0, so it is reset here before the intro coroutines wait on scaled time.
            Time.timeScale = 1;

            // The unit starts untransformed, since isTransformed was just cleared, so only the
            // robot control set is visible, the same choice ShowUI makes for that state.
            robotControls.SetActive(true);
            bikeControls.SetActive(false);
            carControls.SetActive(false);
            heliControls.SetActive(false);

            imgFader = FindObjectOfType<ImageFader>();
            missionDetailCamera = GameObject.Find("MissionDetailsCamera");
            mCamera = GameObject.FindGameObjectWithTag("MainCamera");
            flyCont = FindObjectOfType<FlyingControl>();
            camZoom = FindObjectOfType<CameraZoomIn>();
            // Transform.Find with a plain name searches only the player's direct children, so the
            // canvas must sit directly under the player.
            CarFlyingCanvas = player.transform.Find("FlyingCanvas").gameObject;
            milesText.text = "Miles: " + gameData.GetMiles().ToString();
            carController = player.GetComponent<RCC_CarControllerV3>();
        }
        // Update is called once per frame
        void Update()
        {
            // Rewrites every wallet label each frame, so coins added anywhere through gameData
            // show on the next frame without an explicit refresh.
            foreach (Text cash in CashWallet)
            {
                cash.text = "Total Score: " + gameData.GetCoins().ToString();
            }
        }

        /// <summary>
        /// Hides the look and move hints that Start shows, 5 s of scaled time later.
        /// </summary>
        IEnumerator touchDisplayDisable()
        {
            yield return new WaitForSeconds(5);
            lookText.SetActive(false);
            moveText.SetActive(false);
        }

        /// <summary>
        /// Each car button freezes the game at time scale 0 and hides the RCC driving canvas while
        /// its panel is open; CarPanelBack undoes both.
        /// </summary>
        public void CarOnePressed()
        {
            Time.timeScale = 0;
            panelcar1.SetActive(true);
            RCCCanvas.GetComponent<Canvas>().enabled = false;
        }


        public void CarTwoPressed()
        {
            Time.timeScale = 0;
            panelcar2.SetActive(true);
            RCCCanvas.GetComponent<Canvas>().enabled = false;
        }

        public void CarThreePressed()
        {
            Time.timeScale = 0;
            panelcar3.SetActive(true);
            RCCCanvas.GetComponent<Canvas>().enabled = false;
        }



        /// <summary>
        /// Closes panels 1 to 3 together, since it does not know which one was opened, then
        /// restores normal time and the driving canvas.
        /// </summary>
        public void CarPanelBack()
        {
            Time.timeScale = 1;
            panelcar2.SetActive(false);
            panelcar1.SetActive(false);
            panelcar3.SetActive(false);
            RCCCanvas.GetComponent<Canvas>().enabled = true;
        }

        /// <summary>
        /// Switches to flight: the wings grow to full scale over 2 s, and FlyingBusScript, the
        /// flying canvas and "FlyingCamera" take over while the main camera and RCC canvas are
        /// turned off. OnDrivingModePressed reverses each step.
        /// </summary>
        public void OnFlyBtnPressed()
        {
            LeanTween.scaleX(wings,1,2f);
            LeanTween.scaleY(wings,1,2f);
            LeanTween.scaleZ(wings,1,2f);

            CarFlyingCanvas.SetActive(true);
            player.GetComponent<FlyingBusScript>().enabled = true;
            GameObject.Find("FlyingCamera").GetComponent<Camera>().enabled = true;
            mCamera.GetComponent<Camera>().enabled = false;
            RCCCanvas.GetComponent<Canvas>().enabled = false;
            player.transform.Find("Trails").gameObject.SetActive(true);

        }
        public void OnDrivingModePressed()
        {
            LeanTween.scaleX(wings,0.2f,2f);
            LeanTween.scaleY(wings,0.2f,2f);
            LeanTween.scaleZ(wings,0.2f,2f);
            CarFlyingCanvas.SetActive(false);
            player.GetComponent<FlyingBusScript>().enabled = false;
            GameObject.Find("FlyingCamera").GetComponent<Camera>().enabled = false;
            mCamera.GetComponent<Camera>().enabled = true;
            RCCCanvas.GetComponent<Canvas>().enabled = true;
            // Resets the lift control to 0.5, so the next flight starts from that value rather
            // than from where this one ended.
            player.GetComponent<FlyingBusScript>().liftControls.value = 0.5f;
            player.transform.Find("Trails").gameObject.SetActive(false);

        }

        /// <summary>
        /// Restores normal time before loading, because this can be reached from the pause screen
        /// at time scale 0, and the value would otherwise persist into the menu.
        /// </summary>
        public void onMenuPressed()
        {
            btnClicked.Play();
            ConsoliGSSUtills.showAd(2);
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync("MainMenu");
        }
        /// <summary>
        /// LevelSelect is advanced before loading so the spawner picks up the next level. For
        /// example, from 3, LoadingScene goes to Gameplay, and levelSpawner reads
        /// "LevelDetails/lvl4".
        /// </summary>
        public void onNextPressed()
        {
            btnClicked.Play();
            LevelSelection.LevelSelect++;
            SceneManager.LoadSceneAsync("LoadingScene");
        }
        /// <summary>
        /// Reloads through LoadingScene with LevelSelect unchanged, so the same level's details are
        /// spawned again.
        /// </summary>
        public void onRetryPressed()
        {
            btnClicked.Play();
            SceneManager.LoadSceneAsync("LoadingScene");
        }



        /// <summary>
        /// Mirrors the button state into the animator's "isShooting" flag: true while pressed,
        /// false on release.
        /// </summary>
        public void ShootBtnPressed(bool value)
        {
            if (value)
            {
                player.GetComponent<Animator>().SetBool("isShooting", true);

            }
            else
            {
                player.GetComponent<Animator>().SetBool("isShooting", false);
            }
        }
        /// <summary>
        /// Enables the zoom camera and crosshair and turns off the look-around touch pad, which
        /// GameObject.Find can locate only while that pad is active.
        /// </summary>
        public void onZoomPressed()
        {
            btnClicked.Play();
            crosshair.SetActive(true);
            GameObject.Find("lookAroundTouchPad").SetActive(false);
            this.zoomCam.GetComponent<Camera>().enabled = true;
        }
        public void ResumeGame()
        {
            btnClicked.Play();
            ConsoliGSSUtills.hideBanner();
            Time.timeScale = 1;
            pauseScreen.SetActive(false);
            RCCCanvas.GetComponent<Canvas>().enabled = true;


        }
        /// <summary>
        /// Pairs with ResumeGame. Pausing freezes scaled time, which also halts the level timer and
        /// the intro coroutines because they wait with WaitForSeconds. It also hides the driving
        /// canvas behind the pause screen.
        /// </summary>
        public void PauseGame()
        {
            btnClicked.Play();
            ConsoliGSSUtills.showBanner();
            ConsoliGSSUtills.showAd(3);
            Time.timeScale = 0;
            pauseScreen.SetActive(true);
            RCCCanvas.GetComponent<Canvas>().enabled = false;
        }

        /// <summary>
        /// First intro step: after 3 s it swaps from the mission-details camera to the main camera,
        /// hides the mission text and switches on the ImageFader, then hands off to
        /// EnableControlsWhenFadesOut.
        /// </summary>
        IEnumerator MissionDetailsCameraDisable()
        {
            yield return new WaitForSeconds(3);
            missionDetailCamera.GetComponent<Camera>().enabled = false;
            mCamera.GetComponent<Camera>().enabled = true;

            imgFader.GetComponent<Image>().enabled = true;
            imgFader.GetComponent<ImageFader>().enabled = true;
            missionDetails.SetActive(false);
            StartCoroutine(EnableControlsWhenFadesOut());
        }
        /// <summary>
        /// Second intro step: it gives the fade 3 s, removes it, shows the driving canvas and shows
        /// one countdown label per second. Only after "GO!" is cleared does the player's Rigidbody
        /// lose all constraints, the timer start and each AI car get enabled, so nothing moves
        /// before the countdown ends.
        /// </summary>
        IEnumerator EnableControlsWhenFadesOut()
        {
            yield return new WaitForSeconds(3);
            imgFader.GetComponent<Image>().enabled = false;
            imgFader.GetComponent<ImageFader>().enabled = false;

            RCCCanvas.GetComponent<Canvas>().enabled = true;
            countdown.text = "3";
            yield return new WaitForSeconds(1);
            countdown.text = "2";
            yield return new WaitForSeconds(1);
            countdown.text = "1";
            yield return new WaitForSeconds(1);
            countdown.text = "GO!";
            yield return new WaitForSeconds(1);
            countdown.text = string.Empty;
            countdown.gameObject.SetActive(false);
            player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            StartCoroutine(timer());
            RCC_AICarController[] enemyCars = FindObjectsOfType<RCC_AICarController>();
            foreach (RCC_AICarController e in enemyCars)
            {
                e.GetComponent<RCC_AICarController>().enabled = true;
            }
        }
        /// <summary>
        /// Takes a shorter route than the timed intro. It switches cameras, shows the driving
        /// canvas and minimap, hides mission details and enables each AI car at once, without a
        /// countdown, Rigidbody release or timer start.
        /// </summary>
        public void OnDonePressed() // missionDetail camera on done pressed
        {
            missionDetailCamera.GetComponent<Camera>().enabled = false;
            mCamera.GetComponent<Camera>().enabled = true;
            RCCCanvas.GetComponent<Canvas>().enabled = true;
            missionDetails.SetActive(false);

            miniMap.SetActive(true);

            RCC_AICarController[] enemyCars = FindObjectsOfType<RCC_AICarController>();
            foreach (RCC_AICarController e in enemyCars)
            {
                Debug.LogError("enemyCar enabled");
                e.GetComponent<RCC_AICarController>().enabled = true;
            }
        }
        /// <summary>
        /// Only requests the ad. The restart happens later, when the completion event subscribed in
        /// OnEnable fires.
        /// </summary>
        public void showRewardedVideo()
        {
            ConsoliGSSUtills.showRewardedVideo();
        }
        public void RestartGameAfterRewarded()
        {
            btnClicked.Play();
            SceneManager.LoadSceneAsync("LoadingScene");
        }
        /// <summary>
        /// Runs OnDonePressed after a 3 s delay of scaled time.
        /// </summary>
        IEnumerator WaitToActivateControls()
        {
            yield return new WaitForSeconds(3);
            OnDonePressed();
        }
        /// <summary>
        /// After 2 s, records the first-time status through gameData.
        /// </summary>
        IEnumerator SwipeHandDisableWait()
        {
            yield return new WaitForSeconds(2);

            gameData.SetFirstTimeStatus();
        }
        /// <summary>
        /// Sets levelcompleted first, so TimeUpFailed and DisplayLevelFailed, which check it, can
        /// no longer show their screens. It then awards a fixed 50 coins and writes unlock
        /// progress.
        /// </summary>
        public void DisplayLevelComplete()
        {
            levelcompleted = true;
            Time.timeScale = 1;
            ConsoliGSSUtills.showAd(2);
            completeSound.Play();
            miniMap.SetActive(false);
            StopCoroutine(timer());

            ScoreText.text = "Score Earned: 50";
            gameData.AddCoins(50);
            levelComplete.SetActive(true);
            gameScreen.SetActive(false);
            // Reads the saved "cash" value, which already holds the coins just added.
            if (PlayerPrefs.GetInt("cash") >= 0 && PlayerPrefs.GetInt("cash") < 50)
            {
                // The band comes from the saved cash value. For example, 120 falls in 100–149 and
                // shows 30%. The 40% band, 150–249, is twice as wide as the others.
                motivationText.text = "you are better than 10%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 50 && PlayerPrefs.GetInt("cash") < 100)
            {
                motivationText.text = "you are better than 20%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 100 && PlayerPrefs.GetInt("cash") < 150)
            {
                motivationText.text = "you are better than 30%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 150 && PlayerPrefs.GetInt("cash") < 250)
            {
                motivationText.text = "you are better than 40%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 250 && PlayerPrefs.GetInt("cash") < 300)
            {
                motivationText.text = "you are better than 50%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 300 && PlayerPrefs.GetInt("cash") < 350)
            {
                motivationText.text = "you are better than 60%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 350 && PlayerPrefs.GetInt("cash") < 400)
            {
                motivationText.text = "you are better than 70%";
            }
            else if (PlayerPrefs.GetInt("cash") >= 400)
            {
                motivationText.text = "you are better than 80%";
            }

            // LevelOpen only grows. It is raised to one past the level just played: finishing
            // level 4 with LevelOpen at 3 stores 5, while replaying level 2 leaves it unchanged.
            if (PlayerPrefs.GetInt("LevelOpen") < LevelSelection.LevelSelect+1)
            {
                PlayerPrefs.SetInt("LevelOpen", LevelSelection.LevelSelect+1);
            }
            // Every fifth level, and level 0 since 0 % 5 is 0, also raises MissionOpen to one past
            // the current mission, never lowering it.
            if (LevelSelection.LevelSelect % 5 == 0)
            {
                if (PlayerPrefs.GetInt("MissionOpen") < MissionSelection.MissionSelect + 1)
                {
                    PlayerPrefs.SetInt("MissionOpen", MissionSelection.MissionSelect + 1);
                }
            }
            Debug.Log("LevelOpen" + PlayerPrefs.GetInt("LevelOpen"));
            Debug.Log("MissionOpen" + PlayerPrefs.GetInt("MissionOpen"));
        }

        /// <summary>
        /// Does nothing once the level is complete. Otherwise it shows the time-up screen and
        /// disables every EnemyAI and enemyCopterAI together with its NavMeshAgent, so ground and
        /// air enemies stop moving.
        /// </summary>
        public void TimeUpFailed()
        {
            if (!levelcompleted)
            {
                ConsoliGSSUtills.showAd(3);
                failedSound.Play();
                gameScreen.SetActive(false);
                timesUp.SetActive(true);
                miniMap.SetActive(false);
                EnemyAI[] tripperBugsAi = FindObjectsOfType<EnemyAI>();
                enemyCopterAI[] copterAis = FindObjectsOfType<enemyCopterAI>();

                foreach (EnemyAI tripper in tripperBugsAi)
                {
                    tripper.GetComponent<EnemyAI>().enabled = false;
                    tripper.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                }
                foreach (enemyCopterAI helicopter in copterAis)
                {
                    helicopter.GetComponent<enemyCopterAI>().enabled = false;
                    helicopter.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Also does nothing after a win. Otherwise it shows the failed screen and disables every
        /// AI car; the gameplay screen stays as it is.
        /// </summary>
        public void DisplayLevelFailed()
        {
            if (!levelcompleted)
            {
                ConsoliGSSUtills.showAd(2);
                failedSound.Play();
                levelFailed.SetActive(true);
                RCC_AICarController[] enemyAi = FindObjectsOfType<RCC_AICarController>();
                foreach (RCC_AICarController enemy in enemyAi)
                {
                    enemy.GetComponent<RCC_AICarController>().enabled = false;
                }
            }
        }

        public void UpdatHealthBar(float currentHealth)
        {
            // The fill is the ratio to totalHealth, so 45 of 100 gives 0.45; Image.fillAmount
            // clamps values outside 0 to 1.
            healthBar.fillAmount = currentHealth / totalHealth;
            if (currentHealth <= 30f && currentHealth > 0f)
            {
                if (gameData.GetSoundStatus() == 1)
                {
                }

                if (currentHealth <= 0f)
                {
                    StopCoroutine(timer());
                }
            }
        }

        /// <summary>
        /// Each call adds reward to the saved reward coins again, so repeated calls for one
        /// completion count it more than once.
        /// </summary>
        public void UpdateCompleteScore()
        {
            completeReward.text = reward.ToString();
            gameData.SetRewardCoin(gameData.GetRewardCoin() + reward);
        }

        public void UpdateScore()
        {
            hudtext.text = reward.ToString();
        }

        // Timer
        IEnumerator timer()
        {

            remTime = totalTime;     //total time is varibale which can be set from inspector
            // Counts down once per second of scaled time and refreshes the bar after each step.
            // With totalTime 10, the fills are 0.9, 0.8 and so on down to 0 over ten seconds.
            while (remTime > 0)
            {
                yield return new WaitForSeconds(1.0f);
                remTime--;
                UpdateTimerBar(remTime);
                if (remTime < 10 && remTime > 0)
                {
                    if (gameData.GetSoundStatus() == 1)
                    {
                    }
                }
            }
            if (gameData.GetSoundStatus() == 1)
            {
                yield return new WaitForSeconds(2);
                TimeUpFailed();
            }
        }

        /// <summary>
        /// Drops the rifle into the world: it is unparented and given a Rigidbody of mass 2 with
        /// its BoxCollider enabled, so it falls and collides. The HUD leaves aiming mode by hiding
        /// zoom, shoot, drop and crosshair, and brings back punch, kick and the look-around pad.
        /// </summary>
        public void GunDrop()
        {
            flyCont.rifle.AddComponent<Rigidbody>().mass = 2;
            flyCont.rifle.GetComponent<BoxCollider>().enabled = true;

            flyCont.rifle.transform.parent = null;
            flyCont.GetComponent<Animator>().SetBool("RifleReady", false);
            flyCont.ZoomedCam.enabled = false;
            flyCont.zoomBtn.SetActive(false);
            flyCont.PunchBtn.SetActive(true);
            flyCont.ShootBtn.SetActive(false);
            flyCont.KickBtn.SetActive(true);
            flyCont.dropRifleButton.SetActive(false);
            camZoom.isZoomed = false;
            camZoom.touchToLookAround.SetActive(true);
            flyCont.crossHair.SetActive(false);
        }

        /// <summary>
        /// Uses the same ratio approach as the health bar: remaining seconds over totalTime.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            timeBar.fillAmount = time / totalTime;
        }

        public void BatbtnPressed()
        {
            player.GetComponent<Animator>().SetTrigger("throw");
        }
        int punchBtnPressedCount;
        /// <summary>
        /// Accepted presses cycle through punch, kick and double punch. A press while any of those
        /// three states plays on layer 0 is dropped without advancing the cycle. After the third
        /// attack, the counter wraps from 4 back to 1 and plays "punch" again.
        /// </summary>
        public void PunchBtnPressed()
        {

            if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch") ||
            player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Kick") ||
            player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DoublePunch"))
            {
                return;
            }
            punchBtnPressedCount++;
            if (punchBtnPressedCount > 3)
            {
                punchBtnPressedCount = 1;
            }
            if (punchBtnPressedCount == 1)
            {
                player.GetComponent<Animator>().SetTrigger("punch");
            }
            if (punchBtnPressedCount == 2)
            {
                player.GetComponent<Animator>().SetTrigger("kick");
            }
            if (punchBtnPressedCount == 3)
            {
                player.GetComponent<Animator>().SetTrigger("DoublePunch");
            }
        }

        public void KickBtnPressed()
        {
            player.GetComponent<Animator>().SetTrigger("kick");
        }

        /// <summary>
        /// Hides every gameplay object and all four control sets; ShowUI restores them.
        /// </summary>
        public void HideUI()
        {
            foreach (GameObject gamePlayObjects in GamePlayObjects)
            {
                gamePlayObjects.SetActive(false);
            }
            robotControls.SetActive(false);
            bikeControls.SetActive(false);
            carControls.SetActive(false);
            heliControls.SetActive(false);
        }
        public void ShowUI()
        {
            foreach (GameObject gamePlayObjects in GamePlayObjects)
            {
                gamePlayObjects.SetActive(true);
            }
            // Chooses the control set from the transformation state. For a transformed unit whose
            // mode is not "bike", "car" or "heli", only the robot set is turned off, and the other
            // three keep whatever state they had.
            if (RobotTransformation.isTransformed)
            {
                robotControls.SetActive(false);
                if (RobotTransformation.transformationMode == "bike")
                {
                    bikeControls.SetActive(true);
                    carControls.SetActive(false);
                    heliControls.SetActive(false);
                }
                else if (RobotTransformation.transformationMode == "car")
                {
                    bikeControls.SetActive(false);
                    carControls.SetActive(true);
                    heliControls.SetActive(false);
                }
                else if (RobotTransformation.transformationMode == "heli")
                {
                    bikeControls.SetActive(false);
                    carControls.SetActive(false);
                    heliControls.SetActive(true);
                }
            }
            else if (!RobotTransformation.isTransformed)
            {
                robotControls.SetActive(true);
                bikeControls.SetActive(false);
                carControls.SetActive(false);
                heliControls.SetActive(false);
            }
        }

        public Camera mainCamera;
        public GameObject crossHair;
        public Transform[] bulletSpawnPoints;

        public GameObject bulletPrefab;

        /// <summary>
        /// One ray through the crosshair's screen position is shared by all spawn points, so every
        /// bullet aims at the same hit point. fireSource is set to this HUD's GameObject.
        /// </summary>
        public void DoFire()
        {
            RaycastHit hit;
            Ray ray = mainCamera.ScreenPointToRay(crossHair.transform.position);
            foreach (Transform bulletSpawnPoint in bulletSpawnPoints)
            {
                GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
                bullet.GetComponent<BulletScript>().fireSource = this.gameObject;
                // Each bullet is aimed at whatever the crosshair ray hits within 10000 units; on a
                // miss it keeps its spawn rotation.
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 10000))
                {
                    bullet.transform.LookAt(hit.point);
                }
                // Speed is 5000 times the fixed timestep, in units per second: 100 at a 0.02 s
                // step. Each bullet is destroyed after 5 s whether or not it hits.
                bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * 5000 * Time.fixedDeltaTime;
                Destroy(bullet, 5.0f);
            }
        }

        public void enemyGapCall()
        {
            StartCoroutine(enemyGap());
        }

        public void playerGapCall()
        {
            StartCoroutine(playerGap());
        }

        /// <summary>
        /// Two seconds after being started, it counts the level as won only when the kills of
        /// enemies, copters and tanks each equal their totals and the level is not an escape level.
        /// Otherwise it does nothing.
        /// </summary>
        IEnumerator enemyGap()
        {
            yield return new WaitForSeconds(2);
            if (Constants.enemiesKilled == Constants.totalEnemies && Constants.enemyCoptersKilled == Constants.totalEnemyCopters && !Constants.isEscapeLevel && Constants.enemyTanksKilled == Constants.totalEnemyTanks)
            {
                Constants.levelComplete = true;
                DisplayLevelComplete();
            }
        }
        /// <summary>
        /// Shows the failed screen two seconds after playerGapCall starts it.
        /// </summary>
        IEnumerator playerGap()
        {
            yield return new WaitForSeconds(2);
            DisplayLevelFailed();
        }
        public bool pickBtnIsPressed;
        public bool ThrowBtnPressed;

        /// <summary>
        /// Only sets a flag and swaps the pick button for the throw button; neither flag is cleared
        /// in this class.
        /// </summary>
        public void PickUpBtnPressed()
        {
            pickBtnIsPressed = true;
            ObjThrowBtn.SetActive(true);
            ObjPickBtn.SetActive(false);
        }
        public void OnThrowPressed()
        {
            ObjThrowBtn.SetActive(false);
            ThrowBtnPressed = true;
        }

        public GameObject hitEffect;
        public AudioSource explosion;

        /// <summary>
        /// Public so other components can start it with StartCoroutine; it shows the level-complete
        /// screen after 2 s.
        /// </summary>
        public IEnumerator displayCompleteWait()
        {
            yield return new WaitForSeconds(2);
            DisplayLevelComplete();
        }
    }
}
