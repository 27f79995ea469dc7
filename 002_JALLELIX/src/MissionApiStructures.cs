using UnityEngine;

namespace JALLELIX
{
}
