/*
 * Holds the parameters of one throw and converts them to and from a fixed 168-byte block.
 * ToByteArray encodes each field with BitConverter or ReplayManager's vector and quaternion
 * encoders and copies it to a fixed offset. fromByteArray reads the same offsets, starting at a
 * given displacement, from a larger buffer. The two methods must keep identical offsets and field
 * order. Because BitConverter uses the machine's byte order, data written on one byte order must
 * be read on the same byte order.
 */
using UnityEngine;
using System;
using Client.ResourceSystem;
using System.Runtime.Serialization.Formatters.Binary;

public class ThroughtData
{
	public int ballID = 0;
	public Vector3 papRotation = Vector3.zero;
	public Vector3 drillRotation = Vector3.zero;
	public Vector3 centerMassRotation = Vector3.zero;
	public int ballDamage = 0;
	public int ballOil;
	/// <summary>
	/// Stored as its int value at offset 48; the enum value must fit in four bytes.
	/// </summary>
	public SpinType spinType;
	public int gloveID = 0;
	public Vector3 gloveRotationUpper;
	public Vector3 gloveRotationButtom;
	public int shoesID;
	public Vector3 throughtStart;
	public float averadgeDragSpeed;
	public Vector3 draggerReleasePoint;
	public Vector3 ballReleasePoint;
	public Quaternion ballReleaseRotation;
	public Vector3 ballReleaseSpeed;
	public Vector3 ballReleaseOmega;
	public Polishing polishing;

	/// <summary>
	/// Counts 4-byte slots: nineteen fields, of which eleven are Vector3s (3 slots each), one is a
	/// Quaternion (4) and seven are ints or floats (1 each). That gives 33 + 4 + 7 = 42 slots, so
	/// 168 bytes.
	/// </summary>
	public static int getSize()
	{
		return 42 * 4;
	}

	/// <summary>
	/// Each offset is the previous one plus the previous field's size. For example, papRotation
	/// starts at 4 and takes 12 bytes, so drillRotation starts at 16. Polishing ends at 164 + 4 =
	/// 168, which equals getSize.
	/// </summary>
	public byte[] ToByteArray()
	{
		byte[] ballIDArray = BitConverter.GetBytes(ballID);
		byte[] papRotationArray = ReplayManager.serializeVector3(papRotation);
		byte[] drillRotationArray = ReplayManager.serializeVector3(drillRotation);
		byte[] centerMassRotationArray = ReplayManager.serializeVector3(centerMassRotation);
		byte[] ballDamageArray = BitConverter.GetBytes(ballDamage);
		byte[] ballOilArray = BitConverter.GetBytes(ballOil);
		byte[] spinTypeArray = BitConverter.GetBytes((int)spinType);
		byte[] gloveIdArray = BitConverter.GetBytes(gloveID);
		byte[] gloveRotationUpperArray = ReplayManager.serializeVector3(gloveRotationUpper);
		byte[] gloveRotationButtomArray = ReplayManager.serializeVector3(gloveRotationButtom);
		byte[] shoesArray = BitConverter.GetBytes(shoesID);
		byte[] throughtStartArray = ReplayManager.serializeVector3(throughtStart);
		byte[] averadgeDragSpeedArray = BitConverter.GetBytes(averadgeDragSpeed);
		byte[] draggerReleasePointArray = ReplayManager.serializeVector3(draggerReleasePoint);
		byte[] ballReleasePointArray = ReplayManager.serializeVector3(ballReleasePoint);
		byte[] ballReleaseRotationArray = ReplayManager.serializeQuaternion(ballReleaseRotation);
		byte[] ballReleaseSpeedArray = ReplayManager.serializeVector3(ballReleaseSpeed);
		byte[] ballReleaseOmegaArray = ReplayManager.serializeVector3(ballReleaseOmega);
		byte[] polishingArray = BitConverter.GetBytes((int)polishing);

		
		// The buffer is sized by getSize, so adding a field means updating the slot count, both
		// offset tables and the read buffers together.
		byte[] result = new byte[getSize()];

		// The offsets assume that serializeVector3 yields 12 bytes and serializeQuaternion yields
		// 16, the same sizes fromByteArray allocates; a longer encoding would overrun into the
		// next field or past the end.
		Array.Copy(ballIDArray, 0, result, 0, ballIDArray.Length);
		Array.Copy(papRotationArray, 0, result, 4, papRotationArray.Length);
		Array.Copy(drillRotationArray, 0, result, 16, drillRotationArray.Length);
		Array.Copy(centerMassRotationArray, 0, result, 28, centerMassRotationArray.Length);
		Array.Copy(ballDamageArray, 0, result, 40, ballDamageArray.Length);
		Array.Copy(ballOilArray, 0, result, 44, ballOilArray.Length);
		Array.Copy(spinTypeArray, 0, result, 48, spinTypeArray.Length);
		Array.Copy(gloveIdArray, 0, result, 52, gloveIdArray.Length);
		Array.Copy(gloveRotationUpperArray, 0, result, 56, gloveRotationUpperArray.Length);
		Array.Copy(gloveRotationButtomArray, 0, result, 68, gloveRotationButtomArray.Length);
		Array.Copy(shoesArray, 0, result, 80, shoesArray.Length);
		Array.Copy(throughtStartArray, 0, result, 84, throughtStartArray.Length);
		Array.Copy(averadgeDragSpeedArray, 0, result, 96, averadgeDragSpeedArray.Length);
		Array.Copy(draggerReleasePointArray, 0, result, 100, draggerReleasePointArray.Length);
		Array.Copy(ballReleasePointArray, 0, result, 112, ballReleasePointArray.Length);
		Array.Copy(ballReleaseRotationArray, 0, result, 124, ballReleaseRotationArray.Length);
		Array.Copy(ballReleaseSpeedArray, 0, result, 140, ballReleaseSpeedArray.Length);
		Array.Copy(ballReleaseOmegaArray, 0, result, 152, ballReleaseOmegaArray.Length);
		Array.Copy(polishingArray, 0, result, 164, polishingArray.Length);

		return result;
	}

	/// <summary>
	/// disp is the byte position where this record starts, so record n in a packed buffer starts at
	/// disp = n * 168, for example 336 for the third. all_array must hold at least disp + 168
	/// bytes, or Array.Copy throws.
	/// </summary>
	public void fromByteArray(byte[] all_array, int disp)
	{
		// Scratch buffers sized to match the write side: 4 bytes for an int or float, 12 for a
		// Vector3, 16 for a Quaternion.
		byte[] ballIDArray = new byte[4];
		byte[] papRotationArray = new byte[3 * 4];
		byte[] drillRotationArray = new byte[3 * 4];
		byte[] centerMassRotationArray = new byte[3 * 4];
		byte[] ballDamageArray = new byte[4];
		byte[] ballOilArray = new byte[4];
		byte[] spinTypeArray = new byte[4];
		byte[] gloveIdArray = new byte[4];
		byte[] gloveRotationUpperArray = new byte[3 * 4];
		byte[] gloveRotationButtomArray = new byte[3 * 4];
		byte[] shoesArray = new byte[4];
		byte[] throughtStartArray = new byte[3 * 4];
		byte[] averadgeDragSpeedArray = new byte[4];
		byte[] draggerReleasePointArray = new byte[3 * 4];
		byte[] ballReleasePointArray = new byte[3 * 4];
		byte[] ballReleaseRotationArray = new byte[4 * 4];
		byte[] ballReleaseSpeedArray = new byte[3 * 4];
		byte[] ballReleaseOmegaArray = new byte[3 * 4];
		byte[] polishingArray = new byte[4];

		Array.Copy(all_array, disp, ballIDArray, 0, ballIDArray.Length);
		Array.Copy(all_array, 4 + disp, papRotationArray, 0, papRotationArray.Length);
		Array.Copy(all_array, 16 + disp, drillRotationArray, 0, drillRotationArray.Length);
		Array.Copy(all_array, 28 + disp, centerMassRotationArray, 0, centerMassRotationArray.Length);
		Array.Copy(all_array, 40 + disp, ballDamageArray, 0, ballDamageArray.Length);
		Array.Copy(all_array, 44 + disp, ballOilArray, 0, ballOilArray.Length);
		Array.Copy(all_array, 48 + disp, spinTypeArray, 0, spinTypeArray.Length);
		Array.Copy(all_array, 52 + disp, gloveIdArray, 0, gloveIdArray.Length);
		Array.Copy(all_array, 56 + disp, gloveRotationUpperArray, 0, gloveRotationUpperArray.Length);
		Array.Copy(all_array, 68 + disp, gloveRotationButtomArray, 0, gloveRotationButtomArray.Length);
		Array.Copy(all_array, 80 + disp, shoesArray, 0, shoesArray.Length);
		Array.Copy(all_array, 84 + disp, throughtStartArray, 0, throughtStartArray.Length);
		Array.Copy(all_array, 96 + disp, averadgeDragSpeedArray, 0, averadgeDragSpeedArray.Length);
		Array.Copy(all_array, 100 + disp, draggerReleasePointArray, 0, draggerReleasePointArray.Length);
		Array.Copy(all_array, 112 + disp, ballReleasePointArray, 0, ballReleasePointArray.Length);
		Array.Copy(all_array, 124 + disp, ballReleaseRotationArray, 0, ballReleaseRotationArray.Length);
		Array.Copy(all_array, 140 + disp, ballReleaseSpeedArray, 0, ballReleaseSpeedArray.Length);
		Array.Copy(all_array, 152 + disp, ballReleaseOmegaArray, 0, ballReleaseOmegaArray.Length);
		Array.Copy(all_array, 164 + disp, polishingArray, 0, polishingArray.Length);

		// Fields are decoded only after every slice has been copied, so a short buffer throws
		// before any field of this object changes.
		this.ballID = BitConverter.ToInt32(ballIDArray, 0);
		this.papRotation = ReplayManager.vector3Deserialize(papRotationArray);
		this.drillRotation = ReplayManager.vector3Deserialize(drillRotationArray);
		this.centerMassRotation = ReplayManager.vector3Deserialize(centerMassRotationArray);
		this.ballDamage = BitConverter.ToInt32(ballDamageArray, 0);
		this.ballOil = BitConverter.ToInt32(ballOilArray, 0);
		// The enum casts do not validate, so an unknown stored int becomes an undefined SpinType
		// or Polishing value without raising an error.
		this.spinType = (SpinType)BitConverter.ToInt32(spinTypeArray, 0);
		this.gloveID = BitConverter.ToInt32(gloveIdArray, 0);
		this.gloveRotationUpper = ReplayManager.vector3Deserialize(gloveRotationUpperArray);
		this.gloveRotationButtom = ReplayManager.vector3Deserialize(gloveRotationButtomArray);
		this.shoesID = BitConverter.ToInt32(shoesArray, 0);
		this.throughtStart = ReplayManager.vector3Deserialize(throughtStartArray);
		// The only float scalar in the layout, so it is read with ToSingle rather than ToInt32.
		this.averadgeDragSpeed = BitConverter.ToSingle(averadgeDragSpeedArray, 0);
		this.draggerReleasePoint = ReplayManager.vector3Deserialize(draggerReleasePointArray);
		this.ballReleasePoint = ReplayManager.vector3Deserialize(ballReleasePointArray);
		this.ballReleaseRotation = ReplayManager.quaternionDeserialize(ballReleaseRotationArray);
		this.ballReleaseSpeed = ReplayManager.vector3Deserialize(ballReleaseSpeedArray);
		this.ballReleaseOmega = ReplayManager.vector3Deserialize(ballReleaseOmegaArray);
		this.polishing = (Polishing)BitConverter.ToInt32(polishingArray, 0);
	}
}
