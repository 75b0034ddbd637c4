using UnityEngine;
using Xunit;

public class MotionTests : SceneTest
{
    [Fact]
    public void MovePlanetMovesTowardItsTargetAndStopsOnIt()
    {
        var target = Obj("Target", 10, 0, 0);
        var planet = Add<MovePlanet>("Planet");
        planet.target = target.transform;
        Host.Run(1);
        Near(new Vector3(5, 0, 0), planet.transform.position);
        Host.Run(2);
        Near(new Vector3(10, 0, 0), planet.transform.position);
    }
}
