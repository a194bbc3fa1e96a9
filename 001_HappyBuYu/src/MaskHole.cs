/*
 * Scales a mask object between a scale of 201 on x and y and unit scale, either through an iTween
 * animation or instantly, and tracks which end it last reached. Shrink animates from large to
 * small and hides the object when done; Expand animates from small to large and leaves it shown.
 * Each runs the caller's callback when the tween's completion message arrives, while ToMax and
 * ToMin jump straight to an end without callbacks. The flags change only when an end is reached,
 * so during a tween they still describe the previous end.
 */
using UnityEngine;
using System.Collections;

public class MaskHole : MonoBehaviour {
	public delegate void ShrinkOverFunc();
	public delegate void ExpandOverFunc();
	
	public float fScaleTime;

	bool		_bIsToMax;
	bool		_bIsToMin;

	Vector3 	_v3StartScale = new Vector3(201.0f, 201.0f, 1.0f);
	Vector3		_v3EndScale = Vector3.one;
	
	ShrinkOverFunc CallShrinkOverFunc;
	ExpandOverFunc CallExpandOverFunc;

	// Use this for initialization
	void Start () {
		// Start overrides any inspector value of fScaleTime with one second, and keeps the object
		// hidden until Shrink, Expand, ToMax or ToMin shows it.
		fScaleTime = 1.0f;
		_bIsToMax = false;
		_bIsToMin = true;
        this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Shrink(ShrinkOverFunc func)
	{
        CallShrinkOverFunc = func;
        this.gameObject.SetActive(true);
        this.transform.localScale = _v3StartScale;
        Hashtable move_attributes;
        move_attributes = new Hashtable();
        move_attributes = new Hashtable();
        move_attributes.Add("scale", _v3EndScale);
        move_attributes.Add("time", fScaleTime);
        move_attributes.Add("easetype", iTween.EaseType.easeInSine);
		// iTween sends the oncomplete name as a message to the oncompletetarget object, so this
		// string must match the private method's name exactly.
		move_attributes.Add("oncomplete","_ShrinkOver");
		move_attributes.Add("oncompletetarget",gameObject);
		iTween.ScaleTo(this.gameObject, move_attributes);
	}
	
	void _ShrinkOver()
	{
        this.transform.localScale = _v3EndScale;
        _bIsToMin = true;
        _bIsToMax = false;
        this.gameObject.SetActive(false);
		if (CallShrinkOverFunc != null)
			CallShrinkOverFunc();
	}
	
	public void Expand(ExpandOverFunc func)
	{
		CallExpandOverFunc = func;
        this.transform.localScale = _v3EndScale;
        this.gameObject.SetActive(true);

        Hashtable move_attributes;
        move_attributes = new Hashtable();
        move_attributes = new Hashtable();
        move_attributes.Add("scale", _v3StartScale);
        move_attributes.Add("time", fScaleTime);
        move_attributes.Add("easetype", iTween.EaseType.easeInSine);
		move_attributes.Add("oncomplete","_ExpandOver");
		move_attributes.Add("oncompletetarget",gameObject);
		iTween.ScaleTo(this.gameObject, move_attributes);
	}
	
	public void ToMax()
	{
		this.transform.localScale = _v3StartScale;
		this.gameObject.SetActive(true);
		_bIsToMax = true;
		_bIsToMin = false;
		Debug.Log("_bIsToMin = false");
	}
	
	public void ToMin()
	{
        this.transform.localScale = _v3EndScale;
		this.gameObject.SetActive(true);
		_bIsToMax = false;
		_bIsToMin = true;
	}
	
	public bool IsToMax()
	{
		return _bIsToMax;
	}
	
	public bool IsToMin()
	{
		return _bIsToMin;
	}

	void _ExpandOver()
	{
        this.transform.localScale = _v3StartScale;
        _bIsToMin = false;
        _bIsToMax = true;
		if (CallExpandOverFunc != null)
			CallExpandOverFunc();
	}
}
