/*
 * Interface exposing one event whose handlers each receive an int.
 */
using System;

public interface ITestInterface
{
	event Action<int> OnTestStaticEvent;
}
