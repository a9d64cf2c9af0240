/*
 * Runs a QR scan loop. InitScan creates and starts a single scanner, and while repeating is set,
 * Update pumps the scanner and calls Scan again every 0.3 seconds. The first decoded value is
 * stored in qrResult, signalled by sound, vibration and onQrFound, and the scanner is then
 * stopped. StopScanner releases the camera through a coroutine that waits 0.4 seconds before its
 * callback.
 */
using BarcodeScanner.Scanner;
using SceneAgnostic;
using SuperToggles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Branoro.Popups;

public class ScanQR : MonoBehaviour
{
    public UnityEvent onQrFound;
    BarcodeScanner.Scanner.Scanner scanner;
    public QRImage qRImage;

    public AudioSource Audio;

    float RestartTime = 0.0f;
    bool repeating = false;

    public StringVariable qrResult;

    public bool autoStart = true;

    void Start()
    {
        if (autoStart)
            InitScan();
    }

    public void InitScan()
    {
        // A second InitScan does nothing while a scanner exists; StopCamera clears the field so
        // scanning can start again.
        if (scanner != null)
            return;

        repeating = true;

        scanner = new BarcodeScanner.Scanner.Scanner();

        scanner.Camera.Play();
        // The preview image is bound only after the scanner reports that it is ready.
        scanner.OnReady += (sender, arg) =>
        {
            qRImage.SetQRScanner(scanner);
        };
    }

    void StartScanner()
    {
        scanner.Scan((barCodeType, barCodeValue) =>
        {
            scanner.Stop();
            Audio.Play();
            Handheld.Vibrate();

            qrResult.Value = barCodeValue;

            repeating = false;

            if (onQrFound != null)
                onQrFound.Invoke();

            StopScanner();
        });
    }

    void Update()
    {
        // Once a code is found or the scanner is stopped, the restart timer also stops advancing.
        if(!repeating) return;
        if (scanner != null)
        {
            scanner.Update();
        }

        // Check if the Scanner need to be started or restarted
        RestartTime += Time.deltaTime;
        if (RestartTime >= 0.3f)
        {
            StartScanner();
            RestartTime = 0;
        }
        
    }

    [ContextMenu("StopScanner()")]
    public void StopScanner()
    {
        if (scanner == null)
            return;

        StartCoroutine(StopCamera(() =>
        {
            Debug.Log("QR Scanner is now released");
        }));
    }

    public IEnumerator StopCamera(Action callback)
    {
        repeating = false;

        scanner.Destroy();
        scanner = null;
        qRImage.ResetImage();

        // SceneTransition waits 0.41 seconds after StopScanner, just longer than this delay,
        // before loading the next scene.
        yield return new WaitForSeconds(0.4f);

        callback();
    }
}
