/*
 * Holds a geographic position as longitude and latitude doubles.
 */
using UnityEngine;

namespace FyberPlugin
{
	public class Location
	{
		public double Long { get; set; }
		public double Lat { get; set; }
	}
}
