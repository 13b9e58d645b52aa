/*
 * Binds a loading model to the root and waits for the progress coroutine to finish. Only then does
 * it load the scene named by Utils.NextLevel.
 */
using System.Collections;
using CYBEVIO;
using UnityEngine;

// 加载场景: 加载界面显示提示与进度, 然后载入 Utils.NextLevel
public class Level3 : MonoBehaviour
{
    IEnumerator Start()
    {
        LoadingModel model = new LoadingModel();
        model.SetLoading(MonoSingleton<GameConfigManager>.inst.Config, "Loading");
        GetComponent<NguiRootContext>().SetContext(model);
        yield return StartCoroutine(Utils.LoadingProgressEffect(model, 1f, 1f));
        Application.LoadLevel(Utils.NextLevel);
    }
}
