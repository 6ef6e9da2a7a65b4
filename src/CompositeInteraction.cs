using UnityEngine;
using System.Collections;

// composite interaction, runs each element's Interact until finished
public class CompositeInteraction : ObjectInteraction
{
	public bool loop;
	public bool pingPong;
	public ObjectInteraction[] interactionList;

	private bool directionStateFwd; // if pingpong, pos goes forward
	private int pos;

	/// <summary>
	/// Resets index and direction on every call, so each interaction starts again at the first
	/// element going forward.
	/// </summary>
	protected override IEnumerator OnInteract(GameObject source, Vector3 hitPos)
	{
		base.OnInteract(source, hitPos);

		pos = 0;
		directionStateFwd = true;
		var run = true;
		int passFrame = Time.frameCount; // frame the current pass through the list began in

		if (interactionList != null && interactionList.Length > 0) {
			// for each interaction in list, play synchronously
			while (run && IsBusy()) {
				var oi = interactionList [pos];
				if (oi != null) {
					oi.Interact (source, hitPos);

					while (oi.IsBusy ()) {
						// wait until the interaction we invoked is finished
						yield return new WaitForEndOfFrame ();
					}
				}

				// prepare for next interaction
				if (directionStateFwd) {
					// forward direction
					if (pos + 1 >= interactionList.Length) {
						// end
						if (loop) {
							// A pass that took no frame waits one, so a list that finishes at once
							// cannot spin forever.
							if (passFrame == Time.frameCount)
								yield return null;
							passFrame = Time.frameCount;
							// Bouncing from the last element steps back one, so the last element
							// is not played twice in a row.
							if (pingPong) {
								// in the next iteration the index will decrease 
							    directionStateFwd = false;
								if (pos > 0)
									pos--;
							} else {
								// loop continuously
								pos = 0;
							}
						} else {
							run = false;
						}
					} else {
						pos++;
					}
				} else {
					// backwards direction
					if (pos - 1 < 0) {
						// Only reached with pingPong set, since plain loop only moves forward.
						if (loop) {
							// if it's always backward without pingpong then we don't need code
							if (pingPong) {
								directionStateFwd = true;
								// skip the first element so it is not played twice in a row
								if (interactionList.Length > 1)
									pos++;
							}
						} else {
							run = false;
						}
					} else {
						pos--;
					}
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Stops only the element at pos, the one that may still be running.
	/// </summary>
	protected override void OnStop()
	{
		// when we stopped we need to really stop the sub interactions as well
		if (pos >= 0 && pos < interactionList.Length) {
			var interaction = interactionList [pos];
			if (interaction != null && interaction.IsBusy ()) {
				interaction.StopInteraction ();
			}
		}
	}
}
