/*
 * Pressing Space plays a burst effect. Every child of the containers is reset to its parent's
 * origin, and then each Image under this object, inactive ones included, flies off in a random
 * direction for about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LaboratorySplashEffect : MonoBehaviour
{
    public Transform[] containers;

    void ResetChildrenPositions()
    {
        foreach(Transform container in containers)
        {
            foreach(Transform child in container)
            {
                child.localPosition = Vector3.zero;
            }
        }
    }

    IEnumerator Coordinator()
    {
        ResetChildrenPositions();

        Image [] images = GetComponentsInChildren<Image>(true);

        Vector3 [] directions = new Vector3[images.Length];
        float [] speeds = new float[images.Length];

        for(int i = 0; i < images.Length; i++)
        {
            directions[i] = Random.insideUnitCircle.normalized;

            // Scale falls in [0.111, 1] and speed shrinks as scale grows. For example,
            // Random.value 0.5 gives scale 0.556, a speed of 1111 units per second and a drawn
            // scale of 1.667, while a value of 1 gives scale 1 and speed 0.
            var scale = (Random.value + 0.125f) / 1.125f;
            
            speeds[i] = (1 - scale) * 2500;
            
            images[i].rectTransform.localScale = new Vector3(scale * 3, scale * 3, 1);
        }
        
        float time = 0;
        while(time < 1)
        {
            int index = 0;
            foreach(Image image in images)
            {
                image.transform.localPosition += directions[index] * (speeds[index] * Time.deltaTime);

                index++;
            }

            time += Time.deltaTime;

            yield return null;
        }
    }

    void StartAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(Coordinator());
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
            StartAnimation();
    }
}
