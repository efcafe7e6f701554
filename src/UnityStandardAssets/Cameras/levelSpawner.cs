/*
 * Places the chosen player and the level's markers when the gameplay scene loads. Awake clears the
 * kill counters, takes the level number from LevelSelection and calls Spawning. Spawning loads
 * that level's levelDetails from Resources and copies its transforms onto the scene's player,
 * cameras, pickup point, finish point and first civilian. hudscript later reads Players and the
 * escape flag set here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace UnityStandardAssets.Cameras
{
    public class levelSpawner : MonoBehaviour
    {
        public float civillianPanicThreshold;

        public levelDetails levelDef;

        public GameObject[] Players;
        hudscript hud;
        public int currentLvl;
        public Text instructions;


        public int currentFinishPointIndex;

        public GameObject missionDetailCam;
        public GameObject FinishCamera;
        public GameObject PickupCam;
        public Transform finishPos;
        public Transform pickupPoint;
        public GameObject[] civillian;

        void Awake()
        {
            // These kill counts are static, so without this reset the previous level's counts
            // would carry into hudscript's win check.
            Constants.enemiesKilled = 0;
            Constants.enemyCoptersKilled = 0;
            Constants.enemyTanksKilled = 0;
            Debug.Log("Selected Level" + Constants.selectedLevel);
            Constants.selectedLevel = LevelSelection.LevelSelect;
            Spawning();
        }

        public void Spawning()
        {
            // With the index reset to zero, only the first pickup point and the first civilian
            // entry are placed below.
            Constants.pickupCount = 0;

            // The path is built from the level number, so level 4 loads "LevelDetails/lvl4". Every
            // later field read comes from this asset, so a missing one fails at the first access
            // below.
            levelDef = Resources.Load("LevelDetails/lvl" + Constants.selectedLevel, typeof(levelDetails)) as levelDetails;

            Players[Constants.selectedCharacter].gameObject.SetActive(true);
            Players[Constants.selectedCharacter].gameObject.transform.position = levelDef.player.transform.position;
            Players[Constants.selectedCharacter].gameObject.transform.rotation = levelDef.player.transform.rotation;
            // All three follow cameras are pointed at the active player, so they track whichever
            // character was selected.
            GameObject.Find("MissionDetailsCamera").GetComponent<SmoothFollow>().target = Players[Constants.selectedCharacter].gameObject.transform;
            GameObject.Find("FlyingCamera").GetComponent<SmoothFollow>().target = Players[Constants.selectedCharacter].gameObject.transform;
            FindObjectOfType<RCC_Camera>().playerCar = Players[Constants.selectedCharacter].gameObject.transform;

            Constants.isEscapeLevel = levelDef.isEscapelevel;
            missionDetailCam.transform.position = levelDef.InitialCameraPos.transform.position;
            missionDetailCam.transform.rotation = levelDef.InitialCameraPos.transform.rotation;

            Debug.Log("PickUp Count" + Constants.pickupCount);
            pickupPoint.transform.position = levelDef.PickupPoint[Constants.pickupCount].transform.position;
            pickupPoint.transform.rotation = levelDef.PickupPoint[Constants.pickupCount].transform.rotation;
            PickupCam.transform.position = levelDef.PickupCamPos.position;
            PickupCam.transform.rotation = levelDef.PickupCamPos.rotation;

            finishPos.transform.position = levelDef.FinishPoint.transform.position;
            finishPos.transform.rotation = levelDef.FinishPoint.transform.rotation;

            FinishCamera.transform.position = levelDef.FinishCamPos.position;
            FinishCamera.transform.rotation = levelDef.FinishCamPos.rotation;

            civillian[Constants.pickupCount].transform.position = levelDef.civillian[Constants.pickupCount].position;
            civillian[Constants.pickupCount].transform.rotation = levelDef.civillian[Constants.pickupCount].rotation;

            instructions.text = levelDef.mainString;

        }
    }
}
