/*
 * Checks that billboards face the camera and that sound spots clear away, by playing the example
 * scene.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void BillboardsFaceTheCamera()
    {
        Game.Start(waves: false);
        Billboard billboard = Game.Plant().growthStage1.GetComponent<Billboard>();
        Game.Run("60 D");
        // After walking 5 to the right, the camera sits at x 5 and the first plot lies at (0, 3).
        // The direction from camera to billboard is (-5, 3), whose yaw is -59.04 degrees, or
        // 300.96.
        Assert.Equal(300.96f, billboard.transform.eulerAngles.y, 0.01f);
        billboard.yawOnly = false;
        Game.Run("1");
        Quaternion camera = Game.Find<Menu>().mainCamera.transform.rotation;
        Game.Near(camera * Vector3.forward, billboard.transform.rotation * Vector3.forward);
        Game.Near(camera * Vector3.up, billboard.transform.rotation * Vector3.up);
    }

    [Fact]
    public void ASoundSpotGoesASecondAfterItsSoundEnds()
    {
        Game.Start(waves: false);
        Game.Run("1 y=60 Mouse0");
        Assert.Single(Game.All<SoundSpot>());
        Game.Run("83");
        Assert.Single(Game.All<SoundSpot>());
        Game.Run("12");
        // Each clip lasts 0.5 seconds and the spot stays one more second, 90 frames in all, so it
        // is still there at 84 frames and gone by 96.
        Assert.Empty(Game.All<SoundSpot>());
    }
}
