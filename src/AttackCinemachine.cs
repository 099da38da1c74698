/*
 * Eases a Cinemachine virtual camera toward target screen-X, follow-zoom width and Dutch roll
 * every frame. The public attack methods only move those targets; screen-X and zoom also schedule
 * an Invoke that restores the default. The zoom default is read in Start, which overwrites
 * zoom_Target, so an attack call made before Start has no effect on zoom.
 */
using UnityEngine;
using Cinemachine;

public class AttackCinemachine : MonoBehaviour
{
    [SerializeField] private CinemachineVirtualCamera cam;

    private CinemachineFramingTransposer aim;
    private CinemachineFollowZoom zoom;
    private float screenX_Target = 0.5f;

    private float zoom_Target = 12.7f;
    private float zoom_Return_num = 12.7f;

    private float dutch_Target;
    

    void Start()
    {
        aim = cam.GetCinemachineComponent<CinemachineFramingTransposer>();
        zoom = cam.GetComponent<CinemachineFollowZoom>();
        zoom_Target = zoom.m_Width;
        zoom_Return_num = zoom.m_Width;
    }
    /// <summary>
    /// Each Lerp closes a share of the remaining gap per frame. At 60 fps, screen-X and Dutch move
    /// about 3% of the way, and zoom moves about 50%. Below about 30 fps the zoom factor exceeds 1,
    /// so Lerp clamps it and zoom snaps straight to its target.
    /// </summary>
    void Update()
    {
        //카메라 앞뒤
        aim.m_ScreenX = Mathf.Lerp(aim.m_ScreenX, screenX_Target, Time.deltaTime * 2);
        
        //카메라 줌값
        zoom.m_Width = Mathf.Lerp(zoom.m_Width, zoom_Target, Time.deltaTime * 30);

        //카메라 틀어짐
        cam.m_Lens.Dutch = Mathf.Lerp(cam.m_Lens.Dutch, dutch_Target, Time.deltaTime * 2);

    }

    public void ScreenX_Attack(float _S_X_Target)
    {
        screenX_Target = _S_X_Target;
        Invoke("ScreenX_Return", 12);
    }

    public void Zoom_Attack(float _zoom_Target)
    {
        zoom_Target = _zoom_Target;
        Invoke("ZoomReturn", 5);
    }

    public void Dutch_Attack(float _dutch_Target)
    {
        dutch_Target = _dutch_Target;
    }



    void ScreenX_Return()
    {
        screenX_Target = 0.5f;
    }

    void ZoomReturn()
    {
        zoom_Target = zoom_Return_num;
    }

    void DutchReturn()
    {
        dutch_Target = 0;
    }


    private void OnDisable()
    {
        aim.m_ScreenX = 0.5f;
        aim.m_ScreenX = 0.5f;
        zoom.m_Width = zoom_Return_num;
        cam.m_Lens.Dutch = 0;
    }
}
