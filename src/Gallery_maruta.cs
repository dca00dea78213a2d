/*
 * When the player first comes within 2 units, this plays a particle effect and a sound at a random
 * pitch. It also starts a coroutine that raises the _ClipOffset of a private material copy from 0
 * toward 1.6 over five seconds. The playerActivated flag makes this happen only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gallery_maruta : MonoBehaviour {

    Transform playerTrans;
    Transform thisTrans;
    public ParticleSystem particleSys;

    bool playerActivated = false;
    public SkinnedMeshRenderer smr;
    Material copiedMat;
    public AudioSource asource;

    void Start ()
    {
        playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        particleSys.gameObject.SetActive(false);
        thisTrans = transform;


        // One copy of the first material goes into every slot, so the single SetFloat in
        // DissipateMaterial changes all submeshes and leaves the shared material asset untouched.
        copiedMat = Instantiate(smr.materials[0]);

        Material[] smrTemp = new Material[smr.materials.Length];
        for(int i = 0; i < smrTemp.Length; i++)
        {
            smrTemp[i] = copiedMat;
        }
        smr.materials = smrTemp;

    }

    void Update ()
    {
        if(!playerActivated)
        {
            if(Vector3.Distance(playerTrans.position, thisTrans.position) < 2)
            {
                particleSys.gameObject.SetActive(true);
                playerActivated = true;
                particleSys.Play();
                StartCoroutine(DissipateMaterial());
                asource.pitch = Random.Range(0.6f, 1f);
                asource.Play();
            }
        }
    }

    IEnumerator DissipateMaterial()
    {
        float t = 0;
        float timelength = 5;

        while(t < timelength)
        {
            // Example: at t = 2.5 the offset is 0.8.
            copiedMat.SetFloat("_ClipOffset", Mathf.Lerp(0, 1.6f, t / timelength));
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
    }



}
