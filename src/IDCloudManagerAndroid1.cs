/*
 * Adds nothing, so it behaves exactly as IDCloudManager does.
 */
using UnityEngine;

public class IDCloudManagerAndroid1 : IDCloudManager
{

}
