using Gravity;
using Gravity.ColorRoad;
using Gravity.ExcelSerializer;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace Gravity.ColorRoad
{
}
