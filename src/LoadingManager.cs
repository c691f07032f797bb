/*
 * Shows a loading label and background picked by the value sent with SetLoading: values under 5
 * use loading1 and sprite 3, others loading2 and xintianjia. The object destroys itself two
 * seconds after Start.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public UILabel loadLabel;
    public UISprite bg;

    void Awake()
    {
        Messenger.AddListener<int>("SetLoading", SetLoading);
    }

    void Start()
    {
        Invoke("DestroyedGameObject", 2);
    }

    void DestroyedGameObject()
    {
        DestroyImmediate(gameObject);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<int>("SetLoading", SetLoading);
    }
    void SetLoading(int time)
    {
        if (time < 5)
        {
            loadLabel.text = Localization.Get("loading1");
            bg.spriteName = "3";
        }
        else
        {
            loadLabel.text = Localization.Get("loading2");
            bg.spriteName = "xintianjia";
        }
    }
}
