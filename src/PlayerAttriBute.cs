/*
 * Drives one character in a round where the single object tagged "Hat" holds the hat and the
 * others try to take it. Every frame, Update places the character's bar through DealUIHat. Every
 * 0.1 s while RandomPlayer has entered the round and it is not over, Update also picks a routine
 * by tag and by whether index equals RandomPlayer.Self. A catch swaps the tags, stuns the old
 * holder through isSwim, moves child 4 across and writes the new holder into
 * RandomPlayer._instance.Hatplayer. LateUpdate runs the timers the catch rules read: held time, a
 * one-second catch cooldown and a three-second stun.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PlayerAttriBute: MonoBehaviour
{
    /// <summary>
    /// False only for the first bar update, true afterwards.
    /// </summary>
    private bool isResetName;
    public List<Transform> list = new List<Transform>();
    /// <summary>
    /// True while a pot destination is in progress; HatNotSelf picks a new pot only when it is
    /// false, and clears it near arrival.
    /// </summary>
    public bool issDes = true;
    /// <summary>
    /// Spawn slot in RandomPlayer.currentList; -1 until assigned, which keeps Update from placing a
    /// bar.
    /// </summary>
    public int index=-1;
    /// <summary>
    /// Seconds spent as holder while the round timer runs; divided by 0.4 and floored, it becomes
    /// the score.
    /// </summary>
    public float ExitHatTime;
    private float GetHatTime;
    public int Score;
    public float HatExitTime;
    /// <summary>
    /// Cooldown after a catch: the new holder cannot be caught again until MoreThanHatTime returns
    /// to true 1 s later.
    /// </summary>
    private float Keep_Hat_Time=1f;
    public float SwimTime;
    private float Swim_Time=3;
    public bool endfly=true;
    public bool MoreThanHatTime=true;
    public float Speed;
    public Animator an;
    public NavMeshAgent agent;
    public bool isSwim;
    private float ReUpdate;
    void Start()
    {
       
    }
    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        an = GetComponent<Animator>();
    }
    void Update()
    {
        if(index>=0)
        {
            bool isHat = false;
            if(gameObject.tag=="people")
            {
                isHat = false;
            }
            else if(gameObject.tag == "Hat")
            {
                isHat = true;
            }
            if(index==RandomPlayer.Self)
            {
                DealUIHat._instance.WorldToUgui(gameObject.transform.position, index, true,isHat, isResetName);
            }
            else
            {
                DealUIHat._instance.WorldToUgui(gameObject.transform.position, index, false, isHat, isResetName);
            }
            isResetName = true;
           
        }
        if(!RandomPlayer._instance.Isenter || RandomPlayer._instance.isgameover)
        {
            return;  
        }
        ReUpdate += Time.deltaTime;
        // Limits the AI to roughly ten decisions per second, while the bar placement above still
        // runs every frame.
        if(ReUpdate>0.1f)
        {
            ReUpdate = 0;
            if (gameObject.tag=="people")
            {
                if ((index != RandomPlayer.Self))
                {
                    NormalPeopleAi();
                }
                else
                {
                    SelfNormalPeopleAi();
                }
            }
            else if((gameObject.tag == "Hat"))
            {
                // A non-self holder wanders between pots; the self holder gets no routine here.
                if ((index != RandomPlayer.Self))
                {
                    HatNotSelf();
                }
  
            }
        
        }
    }
    public void SelfNormalPeopleAi()
    {
        if (isSwim == true)
        {
            return;
        }
        // Catch range is a squared distance of 0.5, about 0.71 units, and the catch only happens
        // once the holder's cooldown has run out.
        Vector3 distance = gameObject.transform.position - RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer].transform.position;
        float sqrdistance = distance.sqrMagnitude;
        if (!agent.isStopped && sqrdistance < 0.5f)
        {
            if (RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer].GetComponent<PlayerAttriBute>().MoreThanHatTime == true)
            {
                MoreThanHatTime = false;
                // The tags swap so that FindGameObjectWithTag("Hat") finds the new holder, and the
                // old holder is stunned so NormalPeopleAi keeps it from taking the hat straight
                // back.
                gameObject.tag = "Hat";
                GameObject holder = RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer];
                holder.tag = "people";
                holder.GetComponent<PlayerAttriBute>().isSwim = true;
                PlayEffect(holder, this.gameObject);
                RandomPlayer._instance.Hatplayer = index;
                isappeartip();
                an.SetBool("isrun", false);
            }
        }
    }
    public void isappeartip()
    {
        // Shows the tip only the first time the self character becomes holder; isstartHat blocks
        // repeats, and GameStart sets it when self starts as holder.
        if (RandomPlayer._instance.isstartHat == false && RandomPlayer._instance.Hatplayer == RandomPlayer.Self)
        {
            RandomPlayer._instance.isstartHat = true;
            RandomPlayer._instance.tips.SetActive(true);
            RandomPlayer._instance.tips.transform.GetChild(1).gameObject.SetActive(true);
            StartCoroutine(RandomPlayer._instance.Tips());
        }
    }
    private void SortObjsByDistance(GameObject go)
    {
        // Sorts by ascending distance from go, so the farthest transforms end up last.
        list.Sort((t1, t2) => Vector3.Distance(t1.position, go.transform.position)
      .CompareTo(Vector3.Distance(t2.position, go.transform.position))
          );
    }
    public bool RandomGo(GameObject go)
    {
        list.Clear();
        GameObject[] people = GameObject.FindGameObjectsWithTag("people");
        for (int i = 0; i < people.Length; i++)
        {
            list.Add(people[i].transform);
        }
        SortObjsByDistance(go);
        // Checks the last five entries, the five people farthest from the hat; with eight
        // characters there are seven people, so i runs from 6 down to 2.
        for (int i = list.Count - 1; i > list.Count - 6; i--)
        {
            if (this.gameObject.transform== list[i])
            {
                // A far character wanders to a pot at normal speed instead of chasing, and the
                // caller skips its chase.
                HatNotSelf(false);
                return true;
            }
        }
        return false;
    }
    public void NormalPeopleAi()
    {
        if (isSwim == true)
        {
            agent.isStopped = true;
            return;
        }
        an.SetBool("isrun",true);
        agent.isStopped = false;
        GameObject hat = GameObject.FindGameObjectWithTag("Hat");
        if (hat != null && !agent.isStopped && !isSwim && RandomPlayer._instance.Isenter )
        {
            if (RandomGo(hat))
            {
                return;
            }
                  
            // The default goal is a random point 2 units from the holder, chosen again on each 0.1
            // s tick.
            Vector3 fleePoint = RandomPlayer._instance.RandomDis(RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer]);
            an.SetBool("isrun", true);
            agent.SetDestination(fleePoint);
            agent.isStopped = false;
            agent.angularSpeed = 360;
            agent.speed = RandomPlayer.Speed_normal;
            Vector3 distance = gameObject.transform.position - RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer].transform.position;
            float sqrdistance = distance.sqrMagnitude;
            // Within about 1.41 units (squared distance 2) it heads straight for the holder
            // instead.
            if (sqrdistance < 2f)
            {
                an.SetBool("isrun", true);
                agent.SetDestination(RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer].transform.position);
                agent.isStopped = false;
            }
            if (!agent.isStopped && sqrdistance < 0.5f)
            {
                if (RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer].GetComponent<PlayerAttriBute>().MoreThanHatTime == true)
                {
                    MoreThanHatTime = false;
                    gameObject.tag = "Hat";
                    GameObject holder = RandomPlayer._instance.currentList[RandomPlayer._instance.Hatplayer];
                    holder.tag = "people";
                    PlayerAttriBute holderAttribute = holder.GetComponent<PlayerAttriBute>();
                    holderAttribute.isSwim = true;
                    if (RandomPlayer._instance.Hatplayer != RandomPlayer.Self)
                    {
                        holderAttribute.agent.isStopped = true;
                    }
                    PlayEffect(holder, this.gameObject);
                    RandomPlayer._instance.Hatplayer = index;
                    isappeartip();
                }
            }
        }
    }
   public void PlayEffect(GameObject oldHolder, GameObject newHolder)
    {
        // Child 5 is shown on the old holder for the stun and hidden again in LateUpdate; child 4
        // moves from the old holder to the new one.
        oldHolder.transform.GetChild(5).gameObject.SetActive(true);
        oldHolder.GetComponent<Animator>().SetBool("isrun",false);
        // Picks sounds[2] when this object's name contains the name of playerlist entry 5, 6 or 7,
        // otherwise sounds[1]; in both calls shown, this object is the new holder.
        if (transform.gameObject.name.Contains(RandomPlayer._instance.playerlist[7].name) || transform.gameObject.name.Contains(RandomPlayer._instance.playerlist[5].name) || transform.gameObject.name.Contains(RandomPlayer._instance.playerlist[6].name))
        {
            RandomPlayer._instance.music.clip = RandomPlayer._instance.sounds[2];
            RandomPlayer._instance.music.Play();
        }
        else
        {
            RandomPlayer._instance.music.clip = RandomPlayer._instance.sounds[1];
            RandomPlayer._instance.music.Play();
        }
        oldHolder.transform.GetChild(4).gameObject.SetActive(false);
        newHolder.transform.GetChild(4).gameObject.SetActive(true);
   }
    public void HatNotSelf(bool ishat=true)
    {
        // A new pot is chosen only when the previous goal was cleared and the agent is moving;
        // ishat false is the far-character case from RandomGo and also starts the run animation.
        if(!issDes&&!agent.isStopped )
        {
            issDes = true;
            agent.SetDestination(RandomPlayer._instance.POTS[Random.Range(0, RandomPlayer._instance.POTS.Length)].transform.position);
            if(!ishat)
            {
                agent.speed = RandomPlayer.Speed_normal; an.SetBool("isrun", true);
            }
            else
            {
               agent.speed = RandomPlayer.Hat_Speed;
            }     
            agent.angularSpeed = 360;
        }
       // Arriving within 0.6 units clears issDes, so the next call picks another pot.
       if(Mathf.Abs(agent.remainingDistance)<0.6f)
        {
            issDes = false;
        }
    }
    private void LateUpdate()
    {
        // Only the current holder accumulates held time, and only while the round timer is on.
        if (index == RandomPlayer._instance.Hatplayer&&RandomPlayer._instance.IsStartTimer==true)
        {
            ExitHatTime += Time.deltaTime;
        }
        if(MoreThanHatTime == false)
        {
            HatExitTime += Time.deltaTime;
            if(HatExitTime>=Keep_Hat_Time)
            {
                MoreThanHatTime = true;
                HatExitTime = 0;
            }
        }
        if (isSwim == true)
        {
            SwimTime += Time.deltaTime;
            if (SwimTime >= Swim_Time)
            {
                isSwim = false;
                SwimTime = 0;
                transform.GetChild(5).gameObject.SetActive(false);
            }
        }
    }
    public void Swim(GameObject go)
    {

    }
}
