/*
 * Draws a line that grows from a start point along a direction at a set speed until it is
 * MAX_LINE_DISTANCE long, then fades it out. InitSnipeLine puts both ends at the start and sets
 * m_bTrigger. Update moves the far end each frame. FadeLine starts a coroutine that lowers alpha
 * and then clears m_bTrigger so a new line can begin. isFadeOut stops growth and blocks a second
 * fade while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnipeLine : MonoBehaviour {

    [HideInInspector]
    public LineRenderer line;

    float MAX_LINE_DISTANCE = 20;

    [HideInInspector]
    public bool isFadeOut;
    [HideInInspector]
    public Color startColor;

    float m_speed;
    [HideInInspector]
    public bool m_bTrigger;

    [HideInInspector]
    public Vector3 m_startPositon;
    [HideInInspector]
    public Vector3 m_currentPosition;

    [HideInInspector]
    public Vector3 m_direction;

    public void InitSnipeLine(Vector3 _position, Vector3 _direction, float _speed) {
        m_startPositon = m_currentPosition = _position;
        line.SetPosition(0, _position);
        line.SetPosition(1, _position);
        // Alpha goes back to 1 so a new line is fully opaque even right after a fade.
        startColor.a = 1;
        line.SetColors(startColor, startColor);
        m_speed = _speed;
        m_direction = _direction;
        m_bTrigger = true;
    }

    void Update() {
        // While idle, a positive Fire1 axis, real or set through SimInput, starts a line from the
        // origin along +x at speed 150.
        if (!m_bTrigger && (SimInput.GetAxis("Fire1") > 0)) {
            InitSnipeLine(Vector3.zero, new Vector3(1, 0, 0), 150);
        }
        if (m_bTrigger && !isFadeOut) {
            //计算停留坐标
            float j = Vector3.Distance(m_startPositon, m_currentPosition);
            // Length is checked before moving, so the line can pass the limit by up to one step.
            // At speed 150 and 60 fps a step is 2.5, so it can reach about 22.5.
            if (j >= MAX_LINE_DISTANCE) {           //如果射线长度 大于了 MAX_LINE_DISTANCE  停留
                FadeLine(); 
                return;
            }

            //计算当前坐标
            m_currentPosition += Time.deltaTime * m_speed * m_direction;
            line.SetPosition(1, m_currentPosition);
        }

    }

    public void FadeLine() {
        if (isFadeOut) {
            return;
        }
        StartCoroutine(LineFadeOut());

    }

    IEnumerator LineFadeOut() {
        isFadeOut = true;
        startColor.a = 1;
        int i = 0;
        // count is 0.25 / fixedDeltaTime. At 0.02 that is 12 steps, each cutting alpha by 0.08, so
        // alpha falls from 1 to 0.04.
        int count = (int)(0.5 / 2 / Time.fixedDeltaTime);
        while (i < count ) {
            startColor.a -= 4 * Time.fixedDeltaTime;
            line.SetColors(startColor, startColor);
            yield return new WaitForFixedUpdate();
            i++;
        }
        // Clearing m_bTrigger lets Update start a new line on Fire1.
        isFadeOut = false;
        m_bTrigger = false;
    }
}
