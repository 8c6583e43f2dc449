/*
 * Shows an integer in a sibling Text and animates changes toward a new total. SetValue jumps at
 * once, while AddValue and SubtractValue store the target in value immediately, so back-to-back
 * calls stack on the final total, and then count currentValue toward it. While a count runs, the
 * started coroutine and Update both advance currentValue each frame from the same fields, and both
 * clamp at finalValue.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ValueAnimLabel : MonoBehaviour
{
    Text valueLabel;
    bool shouldAddValue = false;
    bool shouldSubtractValue = false;
    float incrementValue = 0;
    int finalValue;
    float currentValue = 0;
    int value = 0;

    Coroutine AddValueCoroutine;
    Coroutine SubtractValueCoroutine;

    void Awake()
    {
        valueLabel = GetComponent<Text>();
    }

    public void SetValue(int value)
    {
        this.value = value;
        valueLabel.text = value.ToString();
    }

    /// <summary>
    /// Stops a count that is still running and snaps the label to its target, so a new call starts
    /// from the settled total in value.
    /// </summary>
    void ManageCoroutines()
    {
        if (AddValueCoroutine != null)
        {
            StopCoroutine(AddValueCoroutine);
            valueLabel.text = finalValue.ToString();
        }
        if (SubtractValueCoroutine != null)
        {
            StopCoroutine(SubtractValueCoroutine);
            valueLabel.text = finalValue.ToString();
        }
    }

    public void AddValue(int valueToAdd)
    {
        ManageCoroutines();
        currentValue = value;
        finalValue = value + valueToAdd;
        value = finalValue;
        // The rate is twice the change per second: adding 10 to 5 gives finalValue 15 and
        // incrementValue 20, so a frame of 0.016 s adds 0.32.
        incrementValue = valueToAdd * 2f;
        shouldAddValue = true;
        AddValueCoroutine = StartCoroutine(StartAddingValue());
    }

    IEnumerator StartAddingValue()
    {
        while (currentValue < finalValue)
        {
            float incValue = Time.deltaTime * incrementValue;
            currentValue += incValue;
            if (currentValue > finalValue)
            {
                currentValue = finalValue;
                shouldAddValue = false;
            }
            // Convert.ToInt32 rounds to the nearest integer instead of truncating, so 7.6 shows as
            // 8.
            valueLabel.text = Convert.ToInt32(currentValue).ToString();
            yield return null;
        }
    }

    public void SubtractValue(int valueToSubtract)
    {
        ManageCoroutines();
        currentValue = value;
        finalValue = value - valueToSubtract;
        value = finalValue;
        incrementValue = valueToSubtract * 2f;
        shouldSubtractValue = true;
        SubtractValueCoroutine = StartCoroutine(StartSubtractingValue());
    }

    IEnumerator StartSubtractingValue()
    {
        while (currentValue > finalValue)
        {
            float incValue = Time.deltaTime * incrementValue;
            currentValue -= incValue;
            if (currentValue < finalValue)
            {
                currentValue = finalValue;
                value = finalValue;
                shouldSubtractValue = false;
            }
            valueLabel.text = Convert.ToInt32(currentValue).ToString();
            yield return null;
        }
    }

    /// <summary>
    /// Repeats the coroutines' stepping while a flag is set, and the flag clears once the clamp
    /// reaches finalValue.
    /// </summary>
    void Update()
    {
        if (shouldAddValue)
        {
            float incValue = Time.deltaTime * incrementValue;
            currentValue += incValue;
            if (currentValue > finalValue)
            {
                currentValue = finalValue;
                value = finalValue;
                shouldAddValue = false;
            }
            valueLabel.text = Convert.ToInt32(currentValue).ToString();
        }
        else if (shouldSubtractValue)
        {
            float incValue = Time.deltaTime * incrementValue;
            currentValue -= incValue;
            if (currentValue < finalValue)
            {
                currentValue = finalValue;
                value = finalValue;
                shouldSubtractValue = false;
            }
            valueLabel.text = Convert.ToInt32(currentValue).ToString();
        }
    }
}
