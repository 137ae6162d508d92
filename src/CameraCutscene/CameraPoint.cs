/*
 * Names the camera positions for cutscenes as Start and End pairs: five intro shots, one shot for
 * each of three hill sizes, and two shots that move between adjacent sizes.
 */
namespace CameraCutscene
{
    public enum CameraPoint
    {
        Intro0Start,
        Intro0End,
        Intro1Start,
        Intro1End,
        Intro2Start,
        Intro2End,
        Intro3Start,
        Intro3End,
        Intro4Start,
        Intro4End,
        HillSmallStart,
        HillSmallEnd,
        HillNormalStart,
        HillNormalEnd,
        HillLargeStart,
        HillLargeEnd,
        HillSmallToNormalStart,
        HillSmallToNormalEnd,
        HillNormalToLargeStart,
        HillNormalToLargeEnd,
    }
}
