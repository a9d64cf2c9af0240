/*
 * Receives animation events for the sheet-cutting scene. They toggle the laser object, hide a
 * piece by turning off its renderer, show all pieces again, and play the "punch" state on one of
 * three animators by letter. Renderers are collected once at Start.
 */
using UnityEngine;

public class LamieraAnimationEvents : MonoBehaviour
{
    public GameObject laser;
    public Animator punzoneC;
    public Animator punzoneB;
    public Animator punzoneD;

    private Renderer[] renderers;

    private void Start()
    {
        // Only renderers present and active at Start are cached; later ones are never hidden or
        // shown.
        renderers = GetComponentsInChildren<Renderer>();
    }

    public void EnableLaser(bool on)
    {
        laser.SetActive(on);
    }

    public void LaserOn()
    {
        laser.SetActive(true);
    }

    public void LaserOff()
    {
        laser.SetActive(false);
    }

    public void ReleasePeice(string pieceName)
    {
        foreach (var item in renderers)
        {
            // Only the first renderer with exactly this name is hidden; its object stays active.
            if(item.name == pieceName)
            {
                item.enabled = false;
                break;
            }
        }
    }

    public void RespawnAllPieces()
    {
        foreach (var item in renderers)
        {
                item.enabled = true;
        }
    }

    public void ActivatePunzone(string punzone)
    {
        // Letters other than B, C and D do nothing.
        switch (punzone)
        {
            case "B":
                punzoneB.Play("punch");
                break;
            case "C":
                punzoneC.Play("punch");
                break;
            case "D":
                punzoneD.Play("punch");
                break;
        }
    }

    [ContextMenu("Test Punch B")]
    private void TestPunchB()
    {
        punzoneB.Play("punch");
    }
}
