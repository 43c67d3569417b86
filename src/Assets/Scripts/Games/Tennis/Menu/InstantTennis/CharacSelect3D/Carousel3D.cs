/*
 * Shows three character models on left, center and right markers and slides them when scrolled.
 * SetItems must be called first. It stores the model list and index, then instantiates the
 * current, next and previous models (wrapping at both ends) as scaled children of the markers.
 * ScrollNext and ScrollPrevious act only when idle: they set a moving state, advance the index
 * with wrap-around and broadcast it as "NewSelectionIndex". Update then eases the markers every
 * frame until the incoming marker is within tolerance of the stored center.
 */
using UnityEngine;
using System.Collections.Generic;
using App;

internal partial class Carousel3D : MonoBehaviour 
{
	public GameObject centerMarker;
	public GameObject leftMarker;
	public GameObject rightMarker;
	
	/// <summary>
	/// Spacing between markers, in world units along the center marker's right axis.
	/// </summary>
	public float offset = 5f;
	/// <summary>
	/// Factor applied to each instantiated model's prefab scale.
	/// </summary>
	float m_modelScale = 1.8f;
	/// <summary>
	/// Distance to the center below which a slide counts as finished.
	/// </summary>
	public float tolerance = 0.005f;
	
	internal GameObject focusedMarker;
		
	internal GameObject centerModel;
	
	internal GameObject leftModel;
	internal GameObject rightModel;
	
	public float speedMultiplier = 10f;
	
	private CarouselState m_state;
	/// <summary>
	/// World center captured in Start; every marker target is relative to it.
	/// </summary>
	private Vector3 m_centerPos;
	
	private int m_currentModelIndex;
	private List<GameObject> m_characterMenuModelList;
	
	internal CarouselState State { get { return m_state; } }
	
	void Start () 
	{
		// Captured before ResetPosition, which places the side markers one offset on either side
		// of this point.
		m_centerPos = centerMarker.transform.position;	
		
		ResetPosition();
	}
	
	void Update () 
	{
		// Each frame covers the fraction speedMultiplier*deltaTime of the remaining distance, so
		// the slide slows near its target. At 10 and 60 fps that is about 17% per frame.
		if(m_state == CarouselState.MovingRight)
		{
			// Scrolling previous: the center slides one offset right, the left marker comes to the
			// center and the right marker goes two offsets right.
			centerMarker.transform.position = Vector3.Lerp(centerMarker.transform.position,(m_centerPos + (centerMarker.transform.right * offset)), speedMultiplier * Time.deltaTime);
			leftMarker.transform.position = Vector3.Lerp(leftMarker.transform.position,m_centerPos, speedMultiplier * Time.deltaTime);
			rightMarker.transform.position = Vector3.Lerp(rightMarker.transform.position,(m_centerPos + (rightMarker.transform.right * offset * 2f)), speedMultiplier * Time.deltaTime);

			if(Vector3.Distance(leftMarker.transform.position,m_centerPos)< tolerance)
			{
				TransitionRightComplete();
			}
		}
		else if(m_state == CarouselState.MovingLeft)
		{
			// Scrolling next mirrors the branch above: the right marker comes to the center and
			// the others move left.
			centerMarker.transform.position = Vector3.Lerp(centerMarker.transform.position,(m_centerPos - (centerMarker.transform.right * offset)), speedMultiplier * Time.deltaTime);
			rightMarker.transform.position = Vector3.Lerp(rightMarker.transform.position,m_centerPos, speedMultiplier * Time.deltaTime);
			leftMarker.transform.position = Vector3.Lerp(leftMarker.transform.position,(m_centerPos - (leftMarker.transform.right * offset * 2f)), speedMultiplier * Time.deltaTime);
			
			if(Vector3.Distance(rightMarker.transform.position,m_centerPos)< tolerance)
			{
				TransitionLeftComplete();
			}
		}
	}
	
	internal void ScrollNext()
	{
		// Ignored while a slide runs, and also before SetItems, since the state starts as None.
		if(m_state != CarouselState.Idle)
			return;
		
		m_state = CarouselState.MovingLeft;
		
		// The right marker and its model become the focused ones while the row moves left.
		focusedMarker = rightMarker;
		centerModel = rightModel;
		
		m_currentModelIndex++;
					
		// Wraps to 0 past the last item: with 4 models, index 3 becomes 0.
		if(m_currentModelIndex > m_characterMenuModelList.Count-1)
		{	
			m_currentModelIndex = 0;
		}
		
		NotifyNewSelection();
	}
	
	internal void ScrollPrevious()
	{
		if(m_state != CarouselState.Idle)
			return;
		
		m_state = CarouselState.MovingRight;
		focusedMarker = leftMarker;
		centerModel = leftModel;
		
		m_currentModelIndex --;
				
		// Wraps below 0 to the last item: with 4 models, index 0 becomes 3.
		if(m_currentModelIndex < 0)
		{	
			m_currentModelIndex  = m_characterMenuModelList.Count-1;
		}
		
		NotifyNewSelection();
	}
	
	private void NotifyNewSelection()
	{
		BKEventParameter evt = new BKEventParameter();
		evt.eventType = BKEventType.Custom;
		// Sent as text; ACharacSelectState parses it back with int.Parse.
		evt.StringValue = m_currentModelIndex.ToString();
		evt.Sender = this;
		
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("NewSelectionIndex",evt);
	}
		
	private void ResetPosition()
	{
		// Side positions follow the center marker's right axis, so rotating that marker rotates
		// the layout.
		leftMarker.transform.position = m_centerPos -(centerMarker.transform.right * offset);
		centerMarker.transform.position = m_centerPos;
		rightMarker.transform.position = m_centerPos + (centerMarker.transform.right * offset);
	}
	
	internal void SetItems(List<GameObject> a_models, int a_currentModelIndex)
	{
		// Null or empty lists and indices past the end are ignored, which leaves the carousel as
		// it was.
		if(a_models == null || a_models.Count == 0)
			return;
		
		if(a_currentModelIndex >= a_models.Count)
			return;
		
		m_currentModelIndex = a_currentModelIndex;
		m_characterMenuModelList = a_models;
		Initialize();
	}
	
	private void Initialize()
	{
		ClearModels();
		
		int index = m_currentModelIndex;
		
		// The prefab's scale is read before reparenting, then multiplied by m_modelScale, with the
		// model placed at the marker's origin.
		GameObject newModel = Instantiate(m_characterMenuModelList[index])as GameObject;		
		Vector3 scale = newModel.transform.localScale;
		newModel.transform.parent = centerMarker.transform;
		newModel.transform.localPosition = Vector3.zero;
		newModel.transform.localScale = scale*m_modelScale;
		
		focusedMarker = centerMarker;
		centerModel = newModel;
		
		
		// The right neighbour is the next item, wrapping to 0: with 3 models and index 2 it is
		// item 0.
		if(m_characterMenuModelList.Count > index + 1)
		{
			index ++;	
		}
		else
		{
			index = 0;
		}
		
		newModel = Instantiate(m_characterMenuModelList[index])as GameObject;		
		scale = newModel.transform.localScale;
		newModel.transform.parent = rightMarker.transform;
		newModel.transform.localPosition = Vector3.zero;
		newModel.transform.localScale = scale*m_modelScale;

		rightModel = newModel;
			
		index = m_currentModelIndex;
		
		// The left neighbour is the previous item, wrapping to the last: with 3 models and index 0
		// it is item 2.
		if(index -1 >= 0)
		{
			index --;
		}
		else
		{
			index = m_characterMenuModelList.Count-1;
		}
		
		newModel = Instantiate(m_characterMenuModelList[index])as GameObject;		
		scale = newModel.transform.localScale;
		newModel.transform.parent = leftMarker.transform;
		newModel.transform.localPosition =Vector3.zero;
		newModel.transform.localScale = scale*m_modelScale;
		
		leftModel = newModel;
	
		// The carousel becomes Idle only here, which enables scrolling.
		m_state = CarouselState.Idle;
	}
	
	internal enum CarouselState
	{
		None,
		Idle,
		MovingLeft,
		MovingRight
	}
	
}
