/*
 * Loads a scene from an AssetBundle fetched with WWW while driving a FairyGUI progress bar, and
 * re-resolves the shaders of an object's renderer materials. The constructor runs the shader pass
 * on the given object. LoadReallyScene is a coroutine that expects a string 'bundleURL%sceneName'.
 * It keeps scene activation off until the scaled progress reaches 1, then activates the scene,
 * hides the UI and unloads the bundle. It reads ui, which loadScene1 creates, so that call must
 * come first.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;
public class TestLoadScene
{
    MainSceneSp ui;
    string sceneName;
    AsyncOperation async;
    float progressValue;
    public TestLoadScene(GameObject obj)
    {
        SetAllMaterialShader(obj);
    }
    private void Start()
    {

    }
    void loadScene1(object _data)
    {
        ui = new MainSceneSp();
        Debug.Log("fffffffffffffffffffffffffffffffffffffff"+sceneName);
        sceneName = _data.ToString();
        string path = Application.streamingAssetsPath + sceneName;
    }
    public IEnumerator LoadReallyScene(string path)
    {
        Debug.Log(path);
        // Only the first two '%'-separated parts are used. A path without '%' throws
        // IndexOutOfRangeException at GamePath[1].
        string[] GamePath = path.Split('%');
        Debug.Log(GamePath[0]);
        Debug.Log(GamePath[1]);
        WWW bundle = new WWW(GamePath[0]);
       
        yield return bundle;
        if (bundle.error == null)
        {
            AssetBundle ab = bundle.assetBundle;
            // The bundle stays loaded while the scene loads so the scene can be found by name.
            async = SceneManager.LoadSceneAsync(GamePath[1]);
            async.allowSceneActivation = false;
            
            while (!async.isDone)
            {
                // While activation is held, progress stops at 0.9. Since 0.9 * 1.12 = 1.008, the
                // scaling is what lets the value pass 1 and trigger activation.
                progressValue = async.progress * 1.12f;
                Debug.Log(progressValue);
                if (progressValue >= 1)
                {
                    Debug.Log("大于");
                    if (!ui.hasDispose)
                    {
                        Debug.Log("大于22222222222222222" + progressValue * 100);
                        ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                    }
                    async.allowSceneActivation = true;
                    ui.hide();
                }
                else
                {
                    ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                }
                yield return null;
            }
          
            yield return ab;
            // Unload(false) frees the bundle but keeps the objects already loaded from it.
            ab.Unload(false);
            bundle.Dispose();
        }
        else
        {
            Debug.LogError(bundle.error);
            bundle.Dispose();
        }
    }
    public static void SetAllMaterialShader(UnityEngine.Object obj)
    {
        // Null or destroyed objects return early. The cast below expects a GameObject.
        if (!obj)
            return;
        GameObject currObj = obj as GameObject;
        // Three passes over the hierarchy handle MeshRenderer, ParticleSystem renderer and
        // TrailRenderer materials. GetComponentsInChildren includes the root and, by default, only
        // active children. Reading materials gives each renderer its own material instances.
        foreach (Transform trans in currObj.GetComponentsInChildren<Transform>())
        {
            MeshRenderer meshRender = trans.gameObject.GetComponent<MeshRenderer>();
            if (meshRender != null)
            {
                foreach (Material m in meshRender.materials)
                {
                    if (m != null)
                    {
                        // Replaces the shader reference with whatever Shader.Find resolves under
                        // the same name at run time.
                        m.shader = Shader.Find(m.shader.name);
                    }
                }
            }
        }

        foreach (Transform trans in currObj.GetComponentsInChildren<Transform>())
        {
            if (trans.gameObject.GetComponent<ParticleSystem>() != null)
            {
                foreach (Material m in trans.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().materials)
                {
                    if (m != null)
                    {
                        m.shader = Shader.Find(m.shader.name);
                    }
                }
            }
        }

        foreach (Transform trans in currObj.GetComponentsInChildren<Transform>())
        {

            if (trans.gameObject.GetComponent<TrailRenderer>() != null)
            {
                Debug.Log("bbbbbbbbbbbbbbbbbbb");
                foreach (Material m in trans.gameObject.GetComponent<TrailRenderer>().materials)
                {
                    if (m != null)
                    {
                        m.shader = Shader.Find(m.shader.name);
                    }
                }
            }
        }
    }
    void Update()
    {

    }
}
