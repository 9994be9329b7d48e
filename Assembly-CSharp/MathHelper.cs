using UnityEngine;

// Math Helper
public class MathHelper
{
    /// <summary>
    /// 根据起点和终点批出一次方程
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>    
    /// <param name="slope">斜率 k</param>
    /// <param name="offset">线性量 b</param>
    public static void CalculateLinearSlopeAndOffset(Vector3 start, Vector3 end, out float slope, out float offset)
    {   
        // Fits y = kx + b through both points. Equal x values give slope 0 and b = end.y. For
        // example, (0,0) to (2,4) gives k=2 and b=0.
        if (end.x != start.x)
        {
            slope = (end.y - start.y) / (end.x - start.x);
        }
        else
        {
            slope = 0;
        }

        offset = end.y - slope * end.x;
    }

    /// <summary>
    /// 根据起点和终点批出二次方程
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>
    /// <param name="height">高度</param>
    /// <param name="vertex">顶点</param>
    /// <param name="aCoefficient">方程系数</param>
    public static void CalculateParabolicVerAndA(Vector3 start, Vector3 end, float height, 
        out Vector3 vertex, out float aCoefficient)
    {
        // Works relative to start. The apex lies `height` above end, and the curve y = a(x-vx)^2 +
        // vy passes through both points. vertex.y*height must not be negative, or the square root
        // gives NaN, and vertex.x must not end up 0.
        Vector3 oStart = start;
        Vector3 newEnd = end - start; 
             
        vertex.y = newEnd.y + height;

        if (newEnd.y == 0)
        {
            // For a level throw the apex is midway. For example, (0,0) to (4,0) with height 2
            // gives vertex (2,2) and a = -0.5.
            vertex.x = newEnd.x / 2;
        }
        else
        {
            vertex.x = (vertex.y - Mathf.Sqrt(vertex.y * height)) * newEnd.x / newEnd.y;
        }
        
        // z of the vertex is the midpoint of start and end.
        vertex.z = newEnd.z / 2;

        aCoefficient = -(vertex.y / (vertex.x * vertex.x));        
        // a does not change under the shift, so only the vertex is moved back to world space.
        vertex += oStart;
    }

    /// <summary>
    /// 根据一次方程获取yValue
    /// </summary>
    /// <param name="slope">斜率</param>
    /// <param name="offset">线性量</param>
    /// <param name="x">x量</param>
    /// <returns>yValue</returns>
    public static float GetLinearY(float slope, float offset, float x)
    {
        return slope * x + offset;
    }

    /// <summary>
    /// 根据二次方程获取yValue
    /// </summary>
    /// <param name="vertex">顶点</param>
    /// <param name="aCoefficient">方程系数</param>
    /// <param name="x">方程运算量</param>
    /// <returns>yValue</returns>
    public static float GetParabolicY(Vector2 vertex, float aCoefficient, float x)
    {
        return aCoefficient * (x - vertex.x) * (x - vertex.x) + vertex.y;
    }

    /// <summary>
    /// 使用一次方程进行线性移动
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>
    /// <param name="slope">斜率</param>
    /// <param name="offset">线性量</param>
    /// <param name="dTime">移动进度</param>
    /// <returns>移动过程中产生的新坐标</returns>
    public static Vector3 MoveLinear(Vector3 start, Vector3 end, float slope, float offset, float dTime)
    {
        // dTime is progress from 0 to 1. x and z are interpolated, and y comes from the line.
        Vector3 ret = Vector3.zero;

        ret.x = (end.x - start.x) * dTime + start.x;
        ret.y = GetLinearY(slope, offset, ret.x);
        ret.z = (end.z - start.z) * dTime + start.z;

        return ret;
    }

    /// <summary>
    /// 使用二次方程进行抛物线移动
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>
    /// <param name="vertex">顶点</param>
    /// <param name="aCoefficient">方程系数</param>
    /// <param name="dTime">移动进度</param>
    /// <returns>移动过程中产生的新坐标</returns>
    public static Vector3  MoveParabolic(Vector3 start, Vector3 end, Vector2 vertex, 
        float aCoefficient, float dTime)
    {
        // Same as MoveLinear, with y read from the parabola at the interpolated x.
        Vector3 ret = Vector3.zero;

        // x坐标移动
        ret.x = (end.x - start.x) * dTime + start.x;

        // y坐标移动
        ret.y = GetParabolicY(vertex, aCoefficient, ret.x);
        // z坐标移动
        ret.z = (end.z - start.z) * dTime + start.z;

        return ret;
    }

    /// <summary>
    /// 根据路程和速度计算所需时长
    /// </summary>
    public static float CalculateDuration(Vector3 start, Vector3 end, float dTime, float speed)
    {
        // Only the XY distance counts; speed must be non-zero.
        Vector2 distance = new Vector2(end.x - start.x , end.y - start.y);

        return distance.magnitude / speed;
    }
    
    /// <summary>
    /// Walks left to right in count steps. Equal x values draw nothing.
    /// </summary>
    public static void DrawParabolicGizmos(Vector3 start, Vector3 end, Vector2 vertex, 
        float aCoefficient, int count)
    {
        if (start.x > end.x)
        {
            Vector3 temp = start;
            start = end;
            end = temp;
        }
        
        float x = (end.x - start.x) / count;
        float z = (end.z - start.z) / count;

        Vector3 oStart = new Vector3();
        oStart.x = start.x; 
        oStart.y = GetParabolicY(vertex, aCoefficient, oStart.x);        
        oStart.z = start.z;

        // Half a step of slack lets the last step reach end despite rounding.
        while (start.x + x / 2 < end.x)
        {            
            start.x += x;
            start.y = GetParabolicY(vertex, aCoefficient, start.x);

            start.z += z;

            Gizmos.DrawLine(oStart, start);
            oStart = start;
        }
    }
}
