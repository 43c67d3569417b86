using UnityEngine;

internal partial class Carousel3D
{
	private void ClearModels()
	{
		// Unity's bool test skips destroyed models as well as null ones.
		if (leftModel)
			Destroy(leftModel);
		if (centerModel)
			Destroy(centerModel);
		if (rightModel)
			Destroy(rightModel);

		// Destroy takes effect only at the end of the frame, so the fields are cleared at once.
		leftModel = null;
		centerModel = null;
		rightModel = null;
	}

	// After ScrollNext: the right marker reached the centre
	private void TransitionLeftComplete()
	{
		GameObject oldLeftMarker = leftMarker;
		// Taken before the markers rotate, since this model becomes the left one.
		GameObject oldCenterModel = ChildModel(centerMarker);

		leftMarker = centerMarker;
		centerMarker = rightMarker;
		// The old left marker is recycled on the right, and its model gets replaced.
		rightMarker = oldLeftMarker;

		leftModel = oldCenterModel;
		// Wraps around: with 5 models and index 4, the right one shows model 0.
		rightModel = ReplaceModel(rightMarker, (m_currentModelIndex + 1) % m_characterMenuModelList.Count);

		ResetPosition();
		focusedMarker = centerMarker;
		m_state = CarouselState.Idle;
	}

	// After ScrollPrevious: the left marker reached the centre
	private void TransitionRightComplete()
	{
		GameObject oldRightMarker = rightMarker;
		GameObject oldCenterModel = ChildModel(centerMarker);

		rightMarker = centerMarker;
		centerMarker = leftMarker;
		leftMarker = oldRightMarker;

		rightModel = oldCenterModel;
		int count = m_characterMenuModelList.Count;
		// Adding count keeps the result non-negative, since C# % keeps the sign: index 0 of 5
		// gives 4.
		leftModel = ReplaceModel(leftMarker, (m_currentModelIndex - 1 + count) % count);

		ResetPosition();
		focusedMarker = centerMarker;
		m_state = CarouselState.Idle;
	}

	// The model carried by a marker (centerModel already names the arriving one during a slide)
	private GameObject ChildModel(GameObject marker)
	{
		return marker.transform.childCount > 0 ? marker.transform.GetChild(0).gameObject : null;
	}

	// Destroys the model on the recycled marker and puts the model of that index there
	private GameObject ReplaceModel(GameObject marker, int index)
	{
		for (int i = marker.transform.childCount - 1; i >= 0; --i)
			Destroy(marker.transform.GetChild(i).gameObject);

		GameObject newModel = Instantiate(m_characterMenuModelList[index]) as GameObject;
		// Read before reparenting, because setting parent keeps the world scale and would change
		// localScale.
		Vector3 scale = newModel.transform.localScale;
		newModel.transform.parent = marker.transform;
		newModel.transform.localPosition = Vector3.zero;
		newModel.transform.localScale = scale * m_modelScale;
		return newModel;
	}
}
