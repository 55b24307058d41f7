/*
 * Manages the player's balls: a pool of cloned normal balls fired upward, and a single round ball
 * that travels to the centre and returns home. Start fills the pool with five clones; FireBall
 * takes from it or clones more, and ContinueGame or ClearAllUsedBall return balls to it.
 * FireBall_Round sets playerMove to MoveCenter, and FixedUpdate calls playerMove each physics step
 * while the game is playing and a round is active; ContinueGame on the round ball switches to
 * MoveBack, which ends with ResetBallRound. Instance holds the first live component, and later
 * copies destroy their objects.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    [SerializeField] GameObject ballitem;
    /// <summary>
    /// Pool of inactive balls ready to fire; usedballs holds the balls currently fired.
    /// </summary>
    List<GameObject> FireBalls = new List<GameObject>();
    List<GameObject> usedballs = new List<GameObject>();
    public GameObject obj_palyerRound;
    [SerializeField] float speed = 5;
    bool isRound = false;

    /// <summary>
    /// Per-physics-step movement for the round ball: MoveCenter, MoveBack, or null when idle.
    /// </summary>
    Action playerMove;
    [SerializeField] Transform trans_center;
    [SerializeField] Transform trans_home;
    Transform trans_other;

    [SerializeField] LayerMask boundaryMask;
    public static PlayerControl Instance = null;
    Transform trans_target;

    /// <summary>
    /// 当关等等 的时侯调用
    /// </summary>
    /// <param name="state"></param>
    public void ResetAllBallState(bool state)
    {
        // Shows or hides the round ball, resets it to home, and returns every fired ball to the
        // pool except one shrinking into the centre.
        obj_palyerRound.SetActive(state);
        if(state)
            obj_palyerRound.GetComponent<Ball>().PlayBoom(false);
        ResetBallRound();
        ClearAllUsedBall();
    }

    Color ballcolor;
    public void SetBallColor(Color color)
    {
        ballcolor = color;
        obj_palyerRound.GetComponent<Ball>().SetColor(ballcolor);
    }

    [ContextMenu("ResetBallRound")]
    public void ResetBallRound()
    {
        // Clearing playerMove stops FixedUpdate from moving the ball; it is then re-parented to
        // trans_home with a zeroed local transform.
        playerMove = null;
        obj_palyerRound.transform.SetParent(trans_home);
        obj_palyerRound.transform.localPosition = Vector3.zero;
        obj_palyerRound.transform.localEulerAngles = Vector3.zero;
        obj_palyerRound.transform.localScale = Vector3.one;
        CircleControl.Instance.isChangeBall = false;
    }

    GameObject centerball;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i< 5; i++)
        {
            FireBalls.Add(AppConst.CreateObject(ballitem.transform.parent, ballitem));
        }
    }

    public void FireBall()
    {
        GameObject obj = null;
        // Reuses the first pooled ball; with an empty pool a new clone is made.
        if (FireBalls.Count > 0)
        {
            obj = FireBalls[0];
            FireBalls.Remove(obj);
        }
        else if (ballitem != null)
        {
            obj = AppConst.CreateObject(ballitem.transform.parent, ballitem);
        }

        obj.SetActive(true);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        // Each shot starts at the parent's origin, moving straight up at the current speed.
        obj.GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
        Ball ball = obj.GetComponent<Ball>();
        ball.SetColor(ballcolor);
        ball.PlayBoom(false);
        ball.IsTrigger(false);
        usedballs.Add(obj);
    }

    public void FireBall_Round()
    {
        isRound = true;
        CircleControl.Instance.isChangeBall = true;
        obj_palyerRound.transform.SetParent(transform);
        trans_target = trans_center;
        obj_palyerRound.GetComponent<Collider2D>().enabled = true;
        Ball ball = obj_palyerRound.GetComponent<Ball>();
        ball.ResetCollision();
        ball.IsTrigger(false);
        playerMove = MoveCenter;

        // The direction is computed once at launch, so MoveCenter keeps moving along it even if
        // the centre later moves.
        round_dir = trans_center.position - obj_palyerRound.transform.position;
    }

    public bool IsRoundBall(GameObject obj)
    {
        return obj == obj_palyerRound;
    }

    public void CloseBall(Ball ball, GameObject obj)
    {
        // A hit on an object whose name contains centeritem pulls the ball to the centre, shrinks
        // it to nothing, then resets all ball state, keeping the round ball visible only if it was
        // this ball and the game is playing; any other hit returns the ball.
        if (obj.name.Contains("centeritem"))
        {
            // Remembered so ClearAllUsedBall skips this ball while its tweens run.
            centerball = ball.gameObject;
            ball.IsTrigger(true);
            ball.transform.DOMove(trans_center.position, 0.1f).OnComplete(() =>
            {
                ball.transform.DOScale(Vector3.zero, 0.1f).OnComplete(() =>
                {
                    centerball = null;
                    ResetAllBallState(IsRoundBall(ball.gameObject) && CircleControl.Instance.IsGamePlay());
                });
            });
        }
        else
            ContinueGame(ball.gameObject);
    }

    public void ContinueGame(GameObject obj)
    {
        // Normal balls go back to the pool; the round ball is stopped, loses its collider and
        // starts moving home.
        if (obj != obj_palyerRound)
        {
            obj.SetActive(false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            if (!FireBalls.Contains(obj))
                FireBalls.Add(obj);
            if (usedballs.Contains(obj))
                usedballs.Remove(obj);
        }
        else
        {
            obj_palyerRound.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            obj_palyerRound.GetComponent<Collider2D>().enabled = false;
            trans_target = trans_home;
            playerMove = MoveBack;
        }
    }

    private void FixedUpdate()
    {
        if (CircleControl.Instance.IsGamePlay() && isRound && playerMove != null)
        {
            playerMove();
        }
    }
    private void MoveBack()
    {
        if (MoveTo(trans_target, obj_palyerRound.transform))
        {
            //全部恢复
            isRound = false;
            CircleControl.Instance.isChangeBall = false;
            ResetBallRound();
        }
    }

    Vector3 round_dir;
    Rigidbody2D round_rigidbody;

    private void MoveCenter()
    {

        if (round_rigidbody == null)
        {
            round_rigidbody = obj_palyerRound.GetComponent<Rigidbody2D>();
       }
        // Step length is speed times Time.deltaTime, which inside FixedUpdate is the fixed step;
        // for example, speed 5 and a step of 0.02 move it 0.1 units.
        Vector3 dir = round_dir.normalized * speed * Time.deltaTime;
        round_rigidbody.MovePosition(round_rigidbody.transform.position + dir);
    }

    private void MoveOther()
    {
        if (MoveTo(trans_target, obj_palyerRound.transform))
        {
            trans_target = trans_home;
            playerMove = MoveBack;
        }
    }

    /// <summary>
    /// 返回 是否到达
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="ball"></param>
    /// <returns></returns>
    bool MoveTo(Transform trans, Transform ball)
    {
        // d is the fraction of the remaining distance covered this step: the time needed is
        // distance/speed, so d = fixedDeltaTime*speed/distance. Example: distance 1, speed 5, step
        // 0.02 gives d 0.1; within 0.1 units d reaches 1 and the ball lands on the target. At zero
        // distance the division gives infinity, which also counts as arrived.
        float d = Vector3.Distance(trans.position, ball.position) / speed;
        d = Time.fixedDeltaTime / d;
        ball.position = Vector3.Lerp(ball.position, trans.position, d);
        return d >= 1.0f;
    }

    public void ClearAllUsedBall()
    {
        // Removals are gathered and done after the loop so the index walk over usedballs is not
        // disturbed.
        List<GameObject> list = new List<GameObject>();
        for(int i = 0; i< usedballs.Count; i++)
        {
            GameObject obj = usedballs[i];
            if (obj == centerball)
                continue;
            list.Add(obj);

            obj.SetActive(false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            if (!FireBalls.Contains(obj))
                FireBalls.Add(obj);
        }

        for(int i = 0; i< list.Count; i++)
        {
            usedballs.Remove(list[i]);
        }
    }

    public void SetNomalBallSpeed(float s)
    {
        // The same speed drives FireBall, MoveCenter and MoveTo, so a change also affects the
        // round ball's travel.
        speed = s;
    }

    public float GetNomalBllSpeed()
    {
        return speed;
    }

}
