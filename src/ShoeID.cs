/*
 * Shoe identifiers: None is 0, then Nike through JoeShoes take the values 1 to 9.
 */
using UnityEngine;

public enum ShoeID
{
	None = 0,
	Nike,
	Adidas,
	Flower,
	Adidas2,
	Adidas3,
	Adidas4,
	Punk,
	PurpleFlower,
	JoeShoes,
}
