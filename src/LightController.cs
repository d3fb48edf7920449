/*
 * In survival mode, sets the sun's color, pitch and intensity, plus ambient and reflection
 * intensity, from the local clock hour, then turns fog off. The hour is read once in Awake, so
 * lighting stays fixed for the rest of the object's life.
 */
using System;
using UnityEngine;

public class LightController : MonoBehaviour
{
    private GameObject _Sun;
    private float _Hour;

    public float _SunAngleX;
    private float _MaxSunAngle = 270, _MinSunAngle = -90;
    public float _SunIntensity;
    [SerializeField] private Gradient _SunGradientColor;
    private float _MaxSunIntensityDay = 1.2f, _MinSunIntensityDay = 0.5f;
    private float _MaxSunIntensityNight = 2f, _MinSunIntensityNight = 0.5f;

    public float _AmbientIntensity;
    private float _MaxAmbientIntensity = 2.5f, _MinAmbientIntensity = 0.5f;
    public float _ReflectIntensity;
    private float _MaxReflectIntensity = 1f, _MinReflectIntensity = 0.3f;

    private void Awake()
    {
        if (GameController._SurvivalMode)
        {
            _Hour = DateTime.Now.Hour;
            _Sun = GameObject.Find("Sun");
            SetSunByTime();
            SetLightingByTime();
            SetFog(false);
        }
    }

    private void SetSunByTime()
    {
        CalculateSunColor();
        CalculateSunAngle();
        // Only the pitch follows the hour; the yaw stays at -90.
        _Sun.transform.rotation = Quaternion.Euler(_SunAngleX, -90, 0);
        CalculateSunIntensity();
        _Sun.GetComponent<Light>().intensity = _SunIntensity;
    }

    private void CalculateSunColor()
    {
        // Hour 18 gives gradient position 0.75; hour 23 gives about 0.96.
        float sunColorValue = (_Hour / 24) * 1f;
        _Sun.GetComponent<Light>().color = _SunGradientColor.Evaluate(sunColorValue);
    }
    private void CalculateSunAngle()
    {
        // Hour 0 gives -90, hour 6 gives 0, hour 12 gives 90 and hour 18 gives 180.
        _SunAngleX = (_Hour / 24) * (_MaxSunAngle - _MinSunAngle) + _MinSunAngle;
    }

    private void CalculateSunIntensity()
    {
        if (_Hour <= 12)
        {
            // Rises from 0.5 at midnight to 1.2 at noon; hour 6 gives 0.85.
            _SunIntensity = (_Hour / 12) * (_MaxSunIntensityDay - _MinSunIntensityDay) + _MinSunIntensityDay;
        }
        else
        {
            // Afternoon and night use the night range: hour 13 gives 1.5, hour 21 gives 0.5 and
            // hour 23 gives 0.25.
            _SunIntensity = ((24 - _Hour - 3) / 12) * (_MaxSunIntensityNight - _MinSunIntensityNight) + _MinSunIntensityNight;
        }

    }
    private void SetLightingByTime()
    {
        CalculateIntensity();
        RenderSettings.ambientIntensity = _AmbientIntensity;
        RenderSettings.reflectionIntensity = _ReflectIntensity;
    }


    private void CalculateIntensity()
    {
        if (_Hour <= 12)
        {
            // Ambient rises from 0.5 to 2.5 and reflection from 0.3 to 1 by noon.
            _AmbientIntensity = (_Hour / 12) * (_MaxAmbientIntensity - _MinAmbientIntensity) + _MinAmbientIntensity;
            _ReflectIntensity = (_Hour / 12) * (_MaxReflectIntensity - _MinReflectIntensity) + _MinReflectIntensity;
        }
        else
        {
            // After noon the ramp runs back down and ambient is scaled by 0.7, so hour 18 gives
            // 1.5 times 0.7, which is 1.05.
            _AmbientIntensity = (((24 - _Hour) / 12) * (_MaxAmbientIntensity - _MinAmbientIntensity) + _MinAmbientIntensity) * 0.7f;
            _ReflectIntensity = ((24 - _Hour) / 12) * (_MaxReflectIntensity - _MinReflectIntensity) + _MinReflectIntensity;
        }
    }

    private void SetFog(bool enable)
    {
        RenderSettings.fog = enable;
    }
}
