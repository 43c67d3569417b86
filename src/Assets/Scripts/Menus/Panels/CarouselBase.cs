using UnityEngine;
using System.Collections.Generic;
using App;

/// <summary>
/// Classe implementing a circular menu (like a Carousal).
/// </summary>
abstract internal class CarouselBase : ATennisMenuPanel {

	/// <summary>The list of CarouselButton object contained in the Carousel.</summary>
	[Tooltip("The list of CarouselButton object contained in the Carousel.")]
	public CarouselButton[] Buttons;
	
	/// <summary>Equal to Buttons.Length / 2.</summary>
	protected int centerButtonIndex; // Buttons.Length / 2
	
	/// <summary>Index of the currently selected element.</summary>
	protected int currentIndex;
	
	/// <summary>Time elapsed since the Tween transition started.</summary>
	private float tweenTimePassed;
	
	/// <summary>Number equal to elapsed time / tween duration.</summary>
	private float tweenTimeFactor;
	
	/// <summary>Current state of the Carousel.</summary>
	protected CarouselState currentState;
	
	/// <summary>Reference to the current state of the Carousel.</summary>
	protected CarouselState CurrentState
    {
		get {
			return currentState;
		}
		set {
			// Only a real change assigns and raises OnStateChanged; setting the same state again
			// does nothing.
			if (currentState != value)
            {
				currentState = value;
				OnStateChanged();
			}
		}
	}

	/// <summary>Range of states used by the Carousel.</summary>
	protected enum CarouselState
    {
		Idle,
		SlidingBack,
		SlidingForward,
		Dragging2,
		Snapping,
		Stopping,
	}

	/// <summary>The direction of the input the Carousel should respond to.</summary>
	[Tooltip("The direction of the input the Carousel should respond to.")]
	public CarouselDirection Direction;
	
	/// <summary>Range of values a Carousel's direction can take.</summary>
	internal enum CarouselDirection
    {
		Horizontal,
		Vertical,
	}
	
	/// <summary>The translation multiplier used to know the position of each CarouselButton while rotating the Carousel. The TweenPosition attributes of each CarouselButton should be multiple of this number to prevent any visual glitchs.</summary>
	[Tooltip("The translation multiplier used to know the position of each CarouselButton while rotating the Carousel. The TweenPosition attributes of each CarouselButton should be multiple of this number to prevent any visual glitchs.")]
	public float TweenDisplacementFactor = 355;
	
	/// <summary>Whether or not this Carousel should loop, meaning the an end's button will be recycle to become the other end's one.</summary>
	[Tooltip("Whether or not this Carousel should loop, meaning the an end's button will be recycle to become the other end's one.")]
	public bool loopingCarousel = true;
	
	/// <summary>List of tweens playing the in animation, used to browse every button.</summary>
	private List<UITweener> forwardTweens = new List<UITweener>();
	
	/// <summary>List of tweens playing the out animation, used to browse every button.</summary>
	private List<UITweener> backTweens = new List<UITweener>();
	
	/// <summary>The time it takes for a button to go from one place to another.</summary>
	private float tweenDuration = 0.35f;
	
	/// <summary>Whether or not the carousel should rotate toward left (true) or right (false).</summary>
	private bool movingLeft = true;
	
	/// <summary>Velocity of the Carousel's movement after finger input.</summary>
	private float carouselVelocity = 0;
	
	/// <summary>Whether or not the finger input is still active.</summary>
	private bool pressing;
	
	/// <summary>Whether or not the last drag amplitude has already been applied to the Carousel.</summary>
	private bool hasBeenThrown = true;
	
	/// <summary>Amplitude of the fast swipe's movement.</summary>
	private float fastSwipeAmplitude = 0;
	
	/// <summary>Whether or not the fast swipe has been detected and should move the Carousel.</summary>
	private bool fastSwipeDetected;
	
	private float Ratio_X = 1f;
	private float Ratio_Y = 1f;
	
	/// <summary>Current screen resolution.</summary>
	private Vector2 screenResolution;
	
	/// <summary>Whether or not this panel should be ready to start going to the next element on first input.</summary>
	private bool needPanelIndexUpdate = true;

	/// <summary>Called by AnimationsManager when the object is instantiated.</summary>
	protected override void Awake()
    {
		screenResolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
		// Both ratios scale drag deltas to a 768-pixel-high reference from the screen height, e.g.
		// a 1536-pixel-high screen gives 0.5, so a 100-pixel drag counts as 50.
		Ratio_X = 768f / screenResolution.y;
		Ratio_Y = 768f / screenResolution.y;
		
		// Initialize variables used by the carousel outside of Update loop. Supposed to be constants
		centerButtonIndex = Buttons.Length / 2;
		
		// Compile the list of tweens to browse while going to the next element
		InitializeTweeners();
		
		base.Awake();
	}

	 /// <summary>Called every frame. Usefull to update the carousel's parameters while it has to move.</summary>
	protected virtual void Update()
    {
		// Timed slide started by MoveNext or MovePrevious: the factor runs from 0 to 1 over
		// tweenDuration, e.g. 0.175 s into a 0.35 s slide gives 0.5.
		if (CurrentState == CarouselState.SlidingForward || CurrentState == CarouselState.SlidingBack)
        {
			tweenTimePassed += Time.deltaTime;
			
			tweenTimeFactor = tweenTimePassed / tweenDuration;
			tweenTimeFactor = Mathf.Clamp01(tweenTimeFactor); // Clamp the factor to prevent values over 1 and reaccess to states not concerned by translation
			
			// Update tweeners factor
			UpdateTweeners(CurrentState == CarouselState.SlidingForward, tweenTimeFactor);
			
			if (tweenTimeFactor >= 1)
            {
				// Make carousel stop the next loop
				CurrentState = CarouselState.Idle;
			}
		}
		else if (CurrentState == CarouselState.Dragging2)
        {
			// Drag and throw are driven by velocity and settling in UpdateSliding instead of the
			// timer.
			UpdateSliding();
		}
	}
	
	protected void OnEnable()
    {
        // Any running movement is finished first so the tweens rest at their end pose before the
        // list is rebuilt and redrawn at currentIndex.
        StopCarousel();
        InitializeElementList();
        UpdateMenu(currentIndex);
	}

	/// <summary>Called to set the current Carousel's texts and event handlers.</summary>
    private void SetButtonCheck(int ButtonIndex, int CurrentElement)
    {
        if (Buttons != null)
        {
            if (ButtonIndex < Buttons.Length)
            {
                if (Buttons[ButtonIndex] != null)
                {
                    if (CurrentElement >= 0 && CurrentElement < GetElementCount())
                    {
                        Buttons[ButtonIndex].SetExpanded(true);
                        SetButton(ButtonIndex, CurrentElement);
                    }
                    else
                    {
                        Buttons[ButtonIndex].SetExpanded(false);
                    }
                }
            }
        }
    }
	
	/// <summary>Update the Carousel to indicate the selected element.</summary>
    protected virtual void UpdateMenu(int SelectedElement)
    {
		int count = GetElementCount();
		
		if (SelectedElement >= 0
		 && count >= 0)
		{
		int elementIndex = SelectedElement;
		
		// Middle button
		SetButtonCheck(centerButtonIndex, elementIndex);
		
		// Buttons on the left
		for (int i = centerButtonIndex - 1; i >= 0; i--)
		{
			elementIndex--;
			if (elementIndex < 0 && loopingCarousel)
			{
				elementIndex = count - 1;
			}
			
			SetButtonCheck(i, elementIndex);
		}
		
		// Buttons on the right
		elementIndex = SelectedElement;
		for (int i = centerButtonIndex + 1; i < Buttons.Length; i++)
		{
			elementIndex++;
			if (elementIndex > count - 1 && loopingCarousel)
			{
				elementIndex = 0;
			}
			
			SetButtonCheck(i, elementIndex);
		}

        // currentIndex only changes when the selection is non-negative.
        this.currentIndex = SelectedElement;
		}
	}
	
	/// <summary>Compile the list of tweens to browse while going to the next element.</summary>
	private void InitializeTweeners()
    {
		// Group 1 tweens form the forward list and group 2 the back list; other groups are left
		// alone. They are disabled so only Sample calls from this class move them, and set Linear
		// so the sampled factor maps straight to position.
		UITweener[] Tweeners = this.GetComponentsInChildren<UITweener>();
		
		for (int i=0; i < Tweeners.Length; i++)
		{
			Tweeners[i].method = UITweener.Method.Linear;
						
			if (Tweeners[i].tweenGroup == 1)
            {
				forwardTweens.Add(Tweeners[i]);
				
				Tweeners[i].StopAllCoroutines();
				Tweeners[i].enabled = false;
			}
            else
            if (Tweeners[i].tweenGroup == 2)
            {
				backTweens.Add(Tweeners[i]);
				
				Tweeners[i].StopAllCoroutines();
				Tweeners[i].enabled = false;
			}
		}
	}
	
	/// <summary>Called by buttons to initiate the translation toward left.</summary>
	internal void MoveNext()
    {
		// Ignored unless Idle, so a button press never interrupts a slide or a drag.
		if (CurrentState != CarouselState.Idle)
        {
			return;
		}
		
		// The index advances and buttons are relabelled before the tweens are reset to 0, so the
		// slide starts from the shifted layout.
		GoToNextIndex(1);

		// Set back every Tweeners to observe the transition from the very begining
		for (int i=0; i < forwardTweens.Count; i++)
        {
			forwardTweens[i].Sample(0, false);
		}
		
		CurrentState = CarouselState.SlidingForward;

        ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Slider");
    }
	
	/// <summary>Called by buttons to initiate the translation toward right.</summary>
	internal void MovePrevious()
    {
		if (CurrentState != CarouselState.Idle)
        {
			return;
		}
		
		GoToNextIndex(-1);

		for (int i=0; i < backTweens.Count; i++)
        {
			backTweens[i].Sample(0, false);
		}
		
		CurrentState = CarouselState.SlidingBack;

        ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Slider");
    }
	
	/// <summary>Send the update information to the interface, and updates Index to point the next element.</summary>
	private void GoToNextIndex(int step)
    {
        // Looping wraps past either end; otherwise the index is clamped and the factor forced to 1
        // so nothing slides. With 4 elements at index 3, step +1 gives 0 when looping, 3 when not.
        int newIndex = currentIndex + step; // Potential new index value
		
		bool directionChangeDetected = false;
		
		if (newIndex < 0)
        {
			newIndex = loopingCarousel ? GetElementCount()-1 : 0;
			
			directionChangeDetected = true;
		}
		else
        if (newIndex > (GetElementCount() - 1))
        {
			newIndex = loopingCarousel ? 0 : GetElementCount()-1;
			
			directionChangeDetected = true;
		}
		
		tweenTimePassed = 0;
		
		if (directionChangeDetected && !loopingCarousel)
        {
			carouselVelocity = 0;
			tweenTimeFactor = 1; // Force the end of tween transition
			tweenTimePassed = tweenDuration;
		}
		
		// From now on, a drag that reverses direction steps the index back one.
		needPanelIndexUpdate = false;
		
		UpdateMenu(newIndex);
	}

	/// <summary>Move the CarouselButtons to follow the direction taken by the user.</summary>
	private void UpdateTweeners(bool GoLeft, float Factor)
    {
		List<UITweener> TweensList = new List<UITweener>();
		
		if (GoLeft)
        {
			TweensList = forwardTweens;
		}
		else
        {
			TweensList = backTweens;
		}
		
		if (TweensList != null)
        {
			for (int i=0; i < TweensList.Count; i++)
            {
				TweensList[i].Sample(tweenTimeFactor, true);
			}
		}
	}
	
	/// <summary>Called by the firstpass scripts when the finger is dragged over the Carousel.</summary>
	public void Dragging(Vector2 Delta)
    {
		float axisDelta = 0;
		float currentRatio = 0;
		
		if(Direction == CarouselDirection.Horizontal)
        {
			axisDelta = Delta.x;
			currentRatio = Ratio_X;
		}
		else
        {
			// Vertical delta is negated so a positive y delta counts as the same "left" (next)
			// direction as a negative x delta.
			axisDelta = -Delta.y;
			currentRatio = Ratio_Y;
		}
		
		bool isInputValid = true;
		
		if (!loopingCarousel)
        {
			// Without looping, a drag further past the first or last element is dropped once the
			// slide is nearly complete.
			if ((axisDelta < 0 && currentIndex >= GetElementCount() - 1 && movingLeft)
			 || (axisDelta > 0 && currentIndex <= 0 && !movingLeft))
            {
				if (tweenTimeFactor > 0.99f)
                {
					isInputValid = false; // Mark input as invalid if the end of the carousel is reached
				}
			}
		}
		
		if (isInputValid)
        {
			CurrentState = CarouselState.Dragging2;
			
			// Amplitude is in steps: a 71-pixel drag at ratio 1 with factor 355 moves 0.2 of a
			// step; velocity divides it by the frame time.
			fastSwipeAmplitude = Mathf.Abs(axisDelta) * currentRatio / TweenDisplacementFactor;
			
			carouselVelocity = fastSwipeAmplitude / Time.deltaTime;

            bool goLeft = axisDelta < 0;
			
			// Change in move direction
			if (goLeft != movingLeft || needPanelIndexUpdate)
            {
				// On reversal the progress is mirrored, e.g. 0.3 becomes 0.7, and the index steps
				// back one so the buttons keep their place. On the first drag only the mirror
				// applies.
				tweenTimeFactor = 1 - tweenTimeFactor;
				
				if (!needPanelIndexUpdate)
                {
					GoToNextIndex(movingLeft ? -1 : 1);
				}
			}
			
			movingLeft = goLeft;
			pressing = true;
			
			hasBeenThrown = false;
		}
	}
	
	/// <summary>Called to slide the Carousel given a desired amplitute (or a fast swipe detection).</summary>
	private void UpdateSliding()
    {
		// After release the factor advances by velocity; while pressing, each Dragging amplitude
		// is added once, guarded by hasBeenThrown.
		if (!pressing)
        {
			tweenTimeFactor += carouselVelocity * Time.deltaTime;
		}
        else
        if (!hasBeenThrown)
        {
			// Without looping, the factor stops at 1 at the end element instead of passing it.
			if (!loopingCarousel && tweenTimeFactor + fastSwipeAmplitude > 1f)
            {
				if (currentIndex >= GetElementCount() - 1 && movingLeft
				 || currentIndex <= 0 && !movingLeft)
                {
					tweenTimeFactor = 1f;
				}
				else
                {
					tweenTimeFactor += fastSwipeAmplitude;
				}
			}
			else
            {
				tweenTimeFactor += fastSwipeAmplitude;
			}
			
			hasBeenThrown = true;
		}
		
		// If sliding for next element is active (valid input has been made, or previous animation isn't over yet)
		while (tweenTimeFactor > 1)
        {
			tweenTimeFactor--;
			
			GoToNextIndex(movingLeft ? 1 : -1);
			
			// Inertia decreasing to stop on tween position (updated next while pass)
			ComputeInertia(ref carouselVelocity, 0, carouselVelocity * 2);
		}

		if (carouselVelocity > 0)
        {
			// With the fast-swipe flag, 10000 per second stops it within a frame; otherwise
			// velocity drops by 3·max(v, 1) per second.
			carouselVelocity -= Time.deltaTime * (fastSwipeDetected ? 10000 : 3 * Mathf.Max(carouselVelocity, 1));
		}
		
		// If fast swipe isn't sufficient to slide to next element, wait until end of translation and play last tween
		if (carouselVelocity < 0.005f)
        {
			carouselVelocity = 0;
		}

		// Reset to normal position if input is Idle and tween hasn't reached outter limits (allow smoother transition to follow the direction of the fast swipe)
		if (!fastSwipeDetected && !pressing && carouselVelocity < 2)
        {
			if (tweenTimeFactor > 0.5f)
            {
                ComputeInertia(ref tweenTimeFactor, 1f, (1f - tweenTimeFactor) / 1.5f);
				
				// Clamp value to make sure the tween transition ends, and active it autonomously (look after previous control flow block to preserve bulletproof tween restore)
				if (tweenTimeFactor >= 0.999f)
                {
					tweenTimeFactor = 1f;
					carouselVelocity = 0f;
				}
			}
			else
            {
                ComputeInertia(ref tweenTimeFactor, 0f, tweenTimeFactor / 1.5f);
				
				if (tweenTimeFactor <= 0.001f)
                {
					tweenTimeFactor = 0f;
					carouselVelocity = 0f;
				}
			}
		}
		
		if (carouselVelocity == 0)
        {
			// Go to next element now if tween has reach outter limits, or prepare loading previous one if it has been tweening more than half of the transition
			if (tweenTimeFactor == 0 || tweenTimeFactor >= 1)
            {
				// A factor of 0 means the slide fell back: the index steps back one and the factor
				// becomes 1, showing that element at rest.
				if (tweenTimeFactor == 0)
                {
					tweenTimeFactor = 1;
					GoToNextIndex(movingLeft ? -1 : 1);
				}
				
				if (!fastSwipeDetected)
                {
					CurrentState = CarouselState.Idle;
				}
			}
		}

		UpdateTweeners(movingLeft, tweenTimeFactor);
	}
	
	/// <summary>Used to make a translation less linear during Carousel sliding.</summary>
	private void ComputeInertia(ref float currentValue, float finalValue, float inertiaStrength)
    {
		float dt = Time.deltaTime;
		float inertia = Mathf.Max(inertiaStrength, 0.5f * dt) / dt;
		currentValue = (currentValue * (inertia - 0.5f) + finalValue) / (inertia + 0.5f);
	}
	
	/// <summary>Called by firstpass scripts when the finger is Pressing/Releasing the Carousel.</summary>
	public void Pressing(bool Pressing)
    {
		// With no drag in progress the flag follows the press state; once a drag is under way, any
		// call ends the press and clears the flag.
		if (!pressing)
        {
			fastSwipeDetected = Pressing;
		}
        else
        {
			fastSwipeDetected = false;
			pressing = false;
		}
	}
	
	/// <summary>Used when the state of the Carousel has chaned.</summary>
	protected virtual void OnStateChanged()
    {
	}
	
	/// <summary>Stop the current movement of the Carousel and set tweenTimeFactor to 1.</summary>
	protected void StopCarousel()
    {
		// Forces the end of any movement: a timed slide finishes at factor 1, a drag gets one
		// settling pass with zero velocity.
		if (CurrentState != CarouselState.Idle)
        {
            tweenTimeFactor = 1;
            carouselVelocity = 0;
			
			if (CurrentState == CarouselState.SlidingForward || CurrentState == CarouselState.SlidingBack)
            {
				UpdateTweeners(CurrentState == CarouselState.SlidingForward, tweenTimeFactor);
				
				if (tweenTimeFactor >= 1)
                {
					CurrentState = CarouselState.Idle;
				}
			}
			
			if (CurrentState == CarouselState.Dragging2)
            {
				UpdateSliding();
			}
		}
	}

    #region Virtual functions

    /// <summary>Used to update the Carousel with the desired elements.</summary>
	protected abstract void InitializeElementList();
	
	/// <summary>Used to update the Carousel with the number of elements.</summary>
	protected abstract int GetElementCount();
	
	/// <summary>Used to update the Carousel with the desired elements.</summary>
	protected abstract void SetButton(int ButtonIndex, int CurrentElement);

    #endregion
}
