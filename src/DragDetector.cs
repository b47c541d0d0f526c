using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Collects the stroke drawn over the UI and raises OnGesture with the id of the spell pattern it
/// matches; beingDragged and patterRecognized let swipe input skip the same finger.
/// </summary>
public class DragDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static Action<string> OnGesture;
    public GesturePattern[] patterns;
    public float scoreToAccept = 0.8f;
    // Seconds patterRecognized stays true after a match, so the lift is not also a swipe.
    public float recognizedTime = 0.2f;
    public bool beingDragged;
    public bool patterRecognized;
    List<Vector2> stroke = new List<Vector2>();

    public void OnBeginDrag(PointerEventData eventData)
    {
        beingDragged = true;
        stroke.Clear();
        stroke.Add(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        stroke.Add(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        beingDragged = false;
        float score;
        GesturePattern match = GesturePattern.Recognize(stroke, patterns, out score);
        // A stroke that matches no pattern well enough raises nothing.
        if (match != null && score >= scoreToAccept)
        {
            patterRecognized = true;
            Invoke("ClearRecognized", recognizedTime);
            if (OnGesture != null)
                OnGesture(match.id);
        }
    }

    void ClearRecognized()
    {
        patterRecognized = false;
    }
}
