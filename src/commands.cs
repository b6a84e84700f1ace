using Gravity.Common;
using Gravity.DataBinding;
using GravityEx.Core;
using Lidgren.Network;
using Newtonsoft.Json;
using UnityEngine;
