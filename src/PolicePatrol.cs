/*
 * Drives one police car. Each frame it reads the speed stored in its Radar; above the car's limit
 * it steers its NavMeshAgent toward the local player's car, shows the police icon and starts the
 * siren once. The chase ends when the local car gets more than 200 units away (lost), or three
 * seconds after the chasing car touches the local car (busted, which also opens the ticket menu).
 * stopChase then puts the police car back at the position and rotation saved in Start. Update
 * refreshes the local car and checks the distance before the chase logic reads the flags those
 * steps set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PolicePatrol : MonoBehaviour {

    PoliceBusted ticket;
    Image policeIcon;
    NavMeshAgent police;
    AudioSource[] siren;
    Radar radar;
    GameObject localcar;
    Vector3 policeRotation;
    Vector3 policePosition;
    

    string radarname = String.Empty;

    /// <summary>
    /// Radar speed above which a chase starts; police3 lowers it to 15, so a reading of 20 sets off
    /// police3 but not police1 or police2.
    /// </summary>
    float limitspeed = 25f;

    float lostDistance = 200f;

    /// <summary>
    /// Starts true so the first chase needs no un-stop; set false when a chase ends so the next one
    /// clears isStopped on the agent.
    /// </summary>
    bool chaseActive = true;
    
    bool sirenSound = true;

    bool menu;

    bool lostPolice;

    bool busted;

    /// <summary>
    /// Guards stopChase so its reset runs once per ended chase; CheckDistance and HitedPolice set
    /// it back to 0.
    /// </summary>
    byte count;

    public float distance;

    public bool chase;

    // Use this for initialization
    void Start()
    {
        policeIcon = GameObject.FindGameObjectWithTag("uipolice").GetComponent<Image>();
        ticket = GameObject.FindGameObjectWithTag("bustedcanvas").GetComponent<PoliceBusted>();
        localcar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;

        checkPoliceCars(this.gameObject.tag);

        policeRotation = this.transform.eulerAngles;
        policePosition = this.transform.position;
        siren = this.GetComponents<AudioSource>();
        police = this.GetComponent<NavMeshAgent>();
        radar = GameObject.FindGameObjectWithTag(radarname).GetComponent<Radar>();
        policeIcon.enabled = false;



    }

    // Update is called once per frame
    void Update()
    {
        getLocalCar();
        CheckDistance(localcar);
        mainFunction();
    }


    void checkPoliceCars(string tag)
    {
        if (tag == "police1") radarname = "radar1";
        else if (tag == "police2") radarname = "radar2";
        else if (tag == "police3")
        {
            radarname = "radar3";
            limitspeed = 15f;
        }


    }

    void mainFunction()
    {
       
        startChase(radar.getSpeed());
        stopChase(lostPolice, busted);
    }

    void startChase(float speed)
    {
     
        if (speed > limitspeed)
        {

            if (!chaseActive)
            {
                police.isStopped = false;
                
                chaseActive = true;

            }


            police.SetDestination(localcar.transform.position);
            chase = true;
            menu = false;
            policeIcon.enabled = true;

            if (sirenSound)
            {
                // Only the first frame of a chase starts the siren; the reset in stopChase sets
                // sirenSound true again.
                siren[0].Play();
                sirenSound = false;


            }
        }


    }

    void stopChase(bool lostpolice, bool busted)
    {
        if (!chase && count == 0)
        {
           
            count = 1;

            if (lostpolice)
            {

                police.velocity = Vector3.zero;
                police.isStopped = true;
                distance = 0;
                count = 0;
                police.stoppingDistance = 0;
                this.gameObject.transform.position = policePosition;
                this.gameObject.transform.eulerAngles = policeRotation;
                siren[0].Stop();
                // The lost branch uses a second AudioSource, so the car needs at least two.
                siren[1].Play();
                sirenSound = true;
                lostPolice = false;
                policeIcon.enabled = false;
            }
            else if (busted)
            {

                police.isStopped = true;
                distance = 0;
                count = 0;
                police.stoppingDistance = 0;
                this.gameObject.transform.position = policePosition;
                this.gameObject.transform.eulerAngles = policeRotation;
                siren[0].Stop();
                this.busted = false;
                sirenSound = true;
                policeIcon.enabled = false;


            }

        }
    }

    void CheckDistance(GameObject g)
    {

        if (chase)
        {
            distance = Vector3.Distance(g.transform.position, this.gameObject.transform.position);

            if (distance > lostDistance)
            {
                lostPolice = true;
                radar.setSpeed(0);
                police.velocity = Vector3.zero;
                chase = false;
                chaseActive = false;
                count = 0;
            }

        }



    }

    IEnumerator HitedPolice(float s)
    {

        police.stoppingDistance = 5;
        yield return new WaitForSeconds(s);
        count = 0;
        radar.setSpeed(0);
        chase = false;

        // Each collision during a chase starts its own coroutine; menu limits showMenu to one call
        // until a new chase clears it.
        if (!menu)
        {
            menu = true;
            ticket.showMenu();
        }
        busted = true;
        chaseActive = false;

    }

    void OnCollisionEnter(Collision collision)
    {
        if (chase)
        {
            if (collision.gameObject.tag == "car" && collision.gameObject.GetComponent<PlayerInfoOnline>().isLocal)
            {
             
                StartCoroutine(HitedPolice(3f));
                
            }
        }
    }

    void getLocalCar()
    {
        if (localcar == null)
        {
            localcar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
            policeIcon = GameObject.FindGameObjectWithTag("uipolice").GetComponent<Image>();

        }


    }


}
