/*
 * Loops forever: the obstacle is visible and its collider enabled for 1 second, then both are off
 * for 3 seconds. Any object tagged Moth that enters the collider while it is enabled is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public BoxCollider boxCollider;
    public MeshRenderer meshRenderer;

    private void Start()
    {
        StartCoroutine("ObstacleRoutine");
    }

    private IEnumerator ObstacleRoutine()
    {
        while (true)
        {
            meshRenderer.enabled = true;
            boxCollider.enabled = true;
            yield return new WaitForSeconds(1);

            meshRenderer.enabled = false;
            boxCollider.enabled = false;
            yield return new WaitForSeconds(3);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Moth")
        {
            Destroy(other.gameObject);
        }
    }
}
