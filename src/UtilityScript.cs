/*
 * Counts objects as the attached trigger passes over them on certain levels. On levels 4, 6, 8 and
 * 10 it turns plower-tagged objects into sowing ones with a green material; on levels 5, 7 and 9
 * it replaces sowing objects with a plant prefab. The first time the recounted total drops below
 * 9, it takes one from LevelManager's Objectives and asks it to check for completion.
 */
using UnityEngine;

public class UtilityScript : MonoBehaviour {

    bool onceCalled = false;
    void Start()
    {
        GameManager.Instance.ObjCount = GameObject.FindGameObjectsWithTag("plower").Length - 7;
    }
    void OnTriggerEnter(Collider col)
    {
        if (GameManager.Instance.CurrentLevel == 4 || GameManager.Instance.CurrentLevel == 6 || GameManager.Instance.CurrentLevel == 8 || GameManager.Instance.CurrentLevel == 10)
        {
            // Recounted from the tagged objects on every entry before this hit is subtracted; 14
            // plower objects give 12, and retagging the hit one makes it 11.
            GameManager.Instance.ObjCount = GameObject.FindGameObjectsWithTag("plower").Length - 2;
            print("Count=" + GameManager.Instance.ObjCount);
            if (col.gameObject.tag == "plower")
            {

                Material sowingMat = Resources.Load("SowingGreen", typeof(Material)) as Material;
                col.gameObject.GetComponent<Renderer>().material = sowingMat;
                col.gameObject.tag = "sowing";
                GameManager.Instance.ObjCount--;
                if (GameManager.Instance.ObjCount < 9 && (!onceCalled))
                {
                    // Keeps this component from counting the objective more than once per scene.
                    onceCalled = true;
                    AllRef.instance.levelmanager.Objectives -= 1;

                    AllRef.instance.levelmanager.OnLevelCheck();
                }

            }
        }

        if (GameManager.Instance.CurrentLevel == 5 || GameManager.Instance.CurrentLevel == 7 || GameManager.Instance.CurrentLevel == 9)
        {
            GameManager.Instance.ObjCount = GameObject.FindGameObjectsWithTag("sowing").Length - 2;
            if (col.gameObject.tag == "sowing")
            {

                GameObject buildplant = Instantiate(Resources.Load("plant")) as GameObject;
                buildplant.transform.position = col.gameObject.transform.position;
                // Destroy takes effect after the current update, so a recount in the same frame
                // can still include this object.
                Destroy(col.gameObject);
                GameManager.Instance.ObjCount--;
                if (GameManager.Instance.ObjCount < 9 && (!onceCalled))
                {
                    onceCalled = true;
                    print("Objective Complete Called----");
                    AllRef.instance.levelmanager.Objectives -= 1;

                    AllRef.instance.levelmanager.OnLevelCheck();

                }

            }
        }
    }

}
