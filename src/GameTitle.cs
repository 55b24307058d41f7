/*
 * Shows the level name as a sliding title: each ShowLevel clones the template item, sends the
 * previous title out and brings the new one in, while ClearShowLevel only sends the current one
 * out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class GameTitle : MonoBehaviour
{
    [SerializeField] GameObject obj_titleitem;
    GameTitleItem curTitle;


    public void ShowLevel(string lvname)
    {
         GameObject obj = AppConst.CreateObject(obj_titleitem.transform.parent, obj_titleitem);
        if(curTitle != null)
        {
            curTitle.PlayExit();
        }
        curTitle = obj.GetComponent<GameTitleItem>();
        curTitle.PlayEnter(lvname);
    }
    public void ClearShowLevel()
    {
        if (curTitle != null)
        {
            curTitle.PlayExit();
        }
    }
}


public class GameTitleItem : MonoBehaviour
{
    [SerializeField] Text text_name;

    RectTransform rtrans;
    float movetime = 0.5f;
    Vector3 pos_enter = new Vector3(150, 0, 0);
    Vector3 pos_exit = new Vector3(-150, 0, 0);

    /// <summary>
    /// Starts 150 units right and fully transparent, then slides to the origin while fading in over
    /// movetime.
    /// </summary>
    public void PlayEnter(string val)
    {
        Color color =  text_name.color;
        color.a = 0;
        text_name.color = color;
        text_name.text = val;

        rtrans = transform as RectTransform;
        rtrans.localPosition = pos_enter;
        gameObject.SetActive(true);
        rtrans.DOLocalMove(Vector3.zero, movetime);
        color.a = 1;
        text_name.DOColor(color, movetime);
    }

    /// <summary>
    /// Slides to -150 while fading out and destroys the object when the move ends; PlayEnter must
    /// run first because it sets rtrans.
    /// </summary>
    public void PlayExit()
    {
        rtrans.DOLocalMove(pos_exit, movetime).OnComplete(()=> {
            Destroy(gameObject);
        });

        Color color = text_name.color;
        color.a = 0;
        text_name.DOColor(color, movetime);
    }

}
