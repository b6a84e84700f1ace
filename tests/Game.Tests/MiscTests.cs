using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MiscTests : Scene
    {
        [Fact]
        public void RotateTurnsItsObjectAHundredDegreesASecond()
        {
            var rotate = Start<Rotate>();
            Frames(60);
            Assert.InRange(rotate.transform.eulerAngles.y, 99f, 101f);
        }
    }
}
