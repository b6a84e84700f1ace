using UnityEngine;
using UnityEngine.UI;
using Gravity;
using Gravity.ColorRoad;

namespace Gravity.ColorRoad
{
}
