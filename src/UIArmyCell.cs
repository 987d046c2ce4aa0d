/*
 * A component with no members; UIArmyCellList fetches it from each cell it creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArmyCell : MonoBehaviour
{

}
