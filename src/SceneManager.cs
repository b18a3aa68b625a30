/*
 * Switches between scene root objects behind a loading fade. Start parents every entry under this
 * object, hides it and requests a first scene. SceneChange shows the loader, starts its fade-out
 * and stores the target scene. FinishFadeOut then swaps the visible root through SetScene and
 * fades back in, and FinishFadeIn hides the loader. The scene field carries the requested scene
 * between these steps.
 */
using UnityEngine;
using System;

public class SceneManager : MonoBehaviour {
    [Serializable]
    public class SceneObject {
        public Scene scene;
        public GameObject gameObject;

        public SceneObject(GameObject gameObject, Scene scene) {
            this.gameObject = gameObject;
            this.scene = scene;
        }
        public GameObject IsChange(Scene scene) {
            if (this.scene != scene) {
                return null;
            }
            return gameObject;
        }
    }
    [Serializable]
    public class Develop {
        public bool isDevelop;
        public Scene scene;

        public Develop(bool isDevelop, Scene scene) {
            this.isDevelop = isDevelop;
            this.scene = scene;
        }
    }
    [Serializable]
    public enum Scene {
        None = 0,
        Main,
        Title,
        Game,
        Ranking
    }
    public const Scene INIT_SCENE = Scene.Title;
    public Develop develop;
    public SceneObject[] sceneObject;
    public Scene scene = Scene.None;
    public LoadManager load;

    private GameObject current;

    void Awake() {
        // Stores this component in Global.scene during Awake, so it is set before any Start on
        // objects loaded with it.
        Global.scene = this.gameObject.GetComponent<SceneManager>();
    }
	// Use this for initialization
	void Start () {
        InitSceneObject();
	}

    private void InitSceneObject() {
        if (sceneObject == null) {
            return;
        }
        for(int i = 0;i < sceneObject.Length;i++) {
            if (sceneObject[i] != null) {
                sceneObject[i].gameObject.transform.parent = this.transform;
                sceneObject[i].gameObject.SetActive(false);
            }
        }

        // When develop is null, no first scene is requested at all. When isDevelop is true,
        // develop.scene is used instead of scene. In either branch None falls back to Title.
        if (develop != null) {
            if(develop.isDevelop == false) {
                if (scene == Scene.None) {
                    scene = Scene.Title;
                }
                SceneChange(scene);
            }
            else if(develop.isDevelop == true) {
                if (develop.scene == Scene.None) {
                    develop.scene = Scene.Title;
                }
                SceneChange(develop.scene);
            }
        }
    }

    public void SceneChange(Scene scene) {
        // Without a loader the call returns before storing the scene, so the switch is dropped.
        if (load == null) {
            return;
        }
        load.gameObject.SetActive(true);
        load.StartFadeOut();
        this.scene = scene;
    }

    private void SetScene() {
        if (sceneObject == null) {
            return;
        }

        for (int i = 0; i < sceneObject.Length; i++) {
            if (sceneObject[i] != null) {
                // The first entry whose scene matches wins; if none matches, the current root
                // stays shown.
                GameObject next = sceneObject[i].IsChange(scene);
                if(next != null) {
                    ChangeSceneObject(next);
                    scene = sceneObject[i].scene;
                    return;
                }
            }
        }
    }

    private void ChangeSceneObject(GameObject gameObject) {
        if (current != null) {
            current.transform.parent = this.transform;
            // The outgoing root is kept under this object, shrunk to 0.0001 and disabled. The
            // incoming one is unparented and shown at full scale.
            current.transform.localScale = Vector3.one * 0.0001f;
            current.SetActive(false);
        }
        gameObject.transform.parent = null;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        current = gameObject;
    }

    public void FinishFadeIn() {
        load.gameObject.SetActive(false);
    }
    public void FinishFadeOut() {
        SetScene();
        load.StartFadeIn();
    }
}
