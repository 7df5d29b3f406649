/*
 * Integer enums for photo source choices, combinable power-of-two notification flags and device
 * orientation codes.
 */
using UnityEngine;

public enum PhotoPromptType{
	Camera = 0,
	Album  = 1,
	CameraAndAlbum = 2
}


public enum P31RemoteNotificationType{
    None  = 0,
    Badge = 1,
    Sound = 2,   
    Alert = 4,
}

public enum UIInterfaceOrientation {
	Portrait = 1,
	PortraitUpsideDown = 2,
	LandscapeLeft = 4,
	LandscapeRight = 3,
}
