/*
 * Delegate signatures for ball physics and cue control: forcing a ball's motion, playing ball
 * audio, sending the cue pose, trigger entries with a hole id, putting a ball to sleep, and a shot
 * with its velocities.
 */
using UnityEngine;

public delegate void dForceSetBallMove(int id, Vector3 positin, Vector3 velocity, Vector3 angularVelocity);
public delegate void dOnPlayBallAudio(int id, float audioVolume);
public delegate void dSendCueControl(Quaternion localRotation, Vector3 localPosition, Vector3 rotationDisplacement, float localVerticalRotation, float splineForceValue);
public delegate void dSendOnTriggerEnter(int ballId, float audioVolume, float currentLungth, int holleId);
public delegate void dSetBallSleeping(int id, Vector3 positin);
public delegate void dShotBall(Vector3 ballShotVelocity, Vector3 hitBallVelocity, Vector3 secondVelocity, Vector3 ballShotAngularVelocity);
