/*
 * Empty component deriving from the singleton base, with IDCloudManager as its type.
 */
using UnityEngine;

public class IDCloudManager1 : TSingleton<IDCloudManager>
{
	
}
