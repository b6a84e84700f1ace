using Gravity;
using Gravity.ColorRoad;
using Newtonsoft.Json;
using UnityEngine;

namespace Gravity.ColorRoad
{
}
