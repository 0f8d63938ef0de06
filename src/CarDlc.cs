/*
 * On Awake, appends this component's cars to the scene's CarManager car array.
 */
using UnityEngine;
using System.Linq;
public class CarDlc : MonoBehaviour
{
	public CarInfo[] cars;
	CarManager carManager;
	void Awake()
	{
		carManager = FindObjectOfType<CarManager>();
		carManager.cars = carManager.cars.Concat(cars).ToArray();
	}
}
