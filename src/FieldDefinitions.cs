/*
 * Announces the field with a FieldReady event at Start and sets the ambient sky colour. It also
 * eases a global shader greyscale factor toward 1 or 0 at 5 per second; EnableGreyscale and
 * DisableGreyscale only flip the flag, and Update pushes the factor. OnDestroy resets the global
 * value to 0.
 */
using UnityEngine;
using App;

public class FieldDefinitions : MonoBehaviour
{
	public Transform locatorFront;

	public Transform locatorBack;

	public Transform locatorReverseFront;

	public Transform locatorReverseBack;

	public Renderer[] bleacherRenderers;

	public Renderer[] fieldRenderers;

	public Animator introCamAnimator;

	[Tooltip("TopLeftIn / BotRightIn / BotRightOut / TopLeftOut / Center")]
	public Transform[] delimiteField;

	public Color ambientColor = Color.black;

	protected bool _isGreyScale;

	protected float _currentGreyscaleFactor;

	private void Start()
	{
		// Setting the flag first lets DisableGreyscale switch it off; the factor starts at 0, so
		// no fade runs.
		this._isGreyScale = true;
		this.DisableGreyscale();
		BKEventParameter bkeventParameter = new BKEventParameter();
		bkeventParameter.Data = this;
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("FieldReady", bkeventParameter);
		RenderSettings.ambientSkyColor = this.ambientColor;
	}

	private void Update()
	{
		if (this._isGreyScale && this._currentGreyscaleFactor < 1f)
		{
			this._currentGreyscaleFactor = Mathf.MoveTowards(this._currentGreyscaleFactor, 1f, Time.deltaTime * 5f);
			this.UpdateGreyscale();
		}
		else if (!this._isGreyScale && this._currentGreyscaleFactor > 0f)
		{
			this._currentGreyscaleFactor = Mathf.MoveTowards(this._currentGreyscaleFactor, 0f, Time.deltaTime * 5f);
			this.UpdateGreyscale();
		}
	}

	internal void EnableGreyscale()
	{
		if (!this._isGreyScale)
		{
			this._isGreyScale = true;
		}
	}

	internal void DisableGreyscale()
	{
		if (this._isGreyScale)
		{
			this._isGreyScale = false;
		}
	}

	protected void UpdateGreyscale()
	{
		Shader.SetGlobalFloat("_GreyscaleFactor", this._currentGreyscaleFactor);
	}

	protected void SetInstantNormal()
	{
		this._currentGreyscaleFactor = 0f;
		this._isGreyScale = false;
		this.UpdateGreyscale();
	}

	private void OnDestroy()
	{
		Shader.SetGlobalFloat("_GreyscaleFactor", 0f);
	}
}
