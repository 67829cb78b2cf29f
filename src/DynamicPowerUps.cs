/*
 * A power-up with no behaviour beyond the base PowerUps class.
 */
using UnityEngine;

public class DynamicPowerUps : PowerUps 
{
}
