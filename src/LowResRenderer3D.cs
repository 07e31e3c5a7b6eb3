/*
 * Renders the camera at a small fixed resolution and shows it enlarged with hard pixel edges.
 * Awake finds a camera and points it at a point-filtered RenderTexture of internalWidth by
 * internalHeight. It then builds an overlay canvas whose RawImage displays that texture. Next it
 * sets the window to the internal size times scaleMultiplier and sizes the image to match.
 * OnDestroy detaches the camera and frees the texture and canvas it created.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class LowResRenderer3D : MonoBehaviour
{
    [Header("References")]
    [Tooltip("If empty, Camera.main will be used.")]
    [SerializeField] private Camera targetCamera;
    [Header("Internal render resolution")]
    [SerializeField] private int internalWidth = 320;
    [SerializeField] private int internalHeight = 240;

    [Header("Scale")]
    [SerializeField] private int scaleMultiplier = 3;

    [Header("Window mode")]
    [SerializeField] private FullScreenMode fullScreenMode = FullScreenMode.Windowed;

    private RenderTexture lowResTexture;
    private Canvas canvas;
    private RawImage rawImage;

    private void Awake()
    {
        // Falls back to the camera tagged MainCamera. If there is none, the component disables
        // itself and builds nothing.
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }

        if (targetCamera == null)
        {
            Debug.LogError("LowResRenderer3D: No camera found.");
            enabled = false;
            return;
        }

        CreateLowResPipeline();
        ApplyScale();
    }

    private void OnDestroy()
    {
        if (targetCamera != null)
        {
            targetCamera.targetTexture = null;
        }

        if (lowResTexture != null)
        {
            lowResTexture.Release();
            Destroy(lowResTexture);
        }

        if (canvas != null)
        {
            Destroy(canvas.gameObject);
        }
    }

    private void ApplyScale()
    {
        // The defaults of 320 x 240 at multiplier 3 give a 960 x 720 window and image, so each
        // texture pixel covers a 3 x 3 block of screen pixels.
        int finalWidth = internalWidth * scaleMultiplier;
        int finalHeight = internalHeight * scaleMultiplier;

        Screen.SetResolution(finalWidth, finalHeight, fullScreenMode);
        rawImage.rectTransform.sizeDelta = new Vector2(finalWidth, finalHeight);
    }

    private void CreateLowResPipeline()
    {
        // Has a 24-bit depth buffer for 3D rendering. Point filtering with no mips or MSAA keeps
        // pixels sharp when enlarged.
        lowResTexture = new RenderTexture(internalWidth, internalHeight, 24, RenderTextureFormat.ARGB32);
        lowResTexture.useMipMap = false;
        lowResTexture.autoGenerateMips = false;
        lowResTexture.filterMode = FilterMode.Point;
        lowResTexture.wrapMode = TextureWrapMode.Clamp;
        lowResTexture.antiAliasing = 1;
        lowResTexture.Create();

        targetCamera.targetTexture = lowResTexture;

        QualitySettings.antiAliasing = 0;

        GameObject canvasObj = new GameObject("LowResOutputCanvas");
        canvas = canvasObj.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.pixelPerfect = true;

        CanvasScaler scaler = canvasObj.AddComponent<CanvasScaler>();
        // Constant pixel size keeps the RawImage's sizeDelta in real screen pixels, which
        // ApplyScale relies on.
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;

        canvasObj.AddComponent<GraphicRaycaster>();

        GameObject imageObj = new GameObject("LowResOutput");
        imageObj.transform.SetParent(canvasObj.transform, false);

        rawImage = imageObj.AddComponent<RawImage>();
        rawImage.texture = lowResTexture;
        rawImage.raycastTarget = false;

        RectTransform rect = rawImage.rectTransform;
        // A centred anchor and pivot keep the image centred if the screen ends up larger than the
        // scaled size.
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.pivot = new Vector2(0.5f, 0.5f);
    }
}
