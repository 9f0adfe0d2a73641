/* Stand-in for the native vision library MVision.dll, which this machine lacks (see README).
 * Built as libMVision.so, which Mono loads for "MVision.dll". Only the entry points MVision.cs
 * calls are here. A check takes the pixels of the frame (960x720, 24-bit BGR) brighter than the
 * threshold as the part, returns their count (0: nothing found), and keeps for GetOffset their
 * bounding width and height, the offset of their centre from the frame's centre and the angle of
 * their main axis, in pixels and degrees. Nothing is drawn into the window. */
#include <math.h>
#include <stddef.h>

#define FRAME_W 960
#define FRAME_H 720

static int threshold;
static double compAngle, markOffsetX, markOffsetY;
static double thresLevel, distLevel, lengthTolerance, angleTolerance;
static int filterEn, showPosEn, colorSelect;
static double resW, resH, resX, resY, resA;

int Initialize(int camNum, int tempSize, const double *tempVal)
{
    return 0;
}

static int Check(const unsigned char *data)
{
    int count = 0, minX = FRAME_W, minY = FRAME_H, maxX = -1, maxY = -1;
    double sx = 0, sy = 0, sxx = 0, syy = 0, sxy = 0;

    resW = resH = resX = resY = resA = 0;
    if (data == NULL)
        return 0;
    for (int y = 0; y < FRAME_H; y++)
    {
        for (int x = 0; x < FRAME_W; x++)
        {
            const unsigned char *p = data + (y * FRAME_W + x) * 3;
            if ((p[0] + p[1] + p[2]) / 3 <= threshold)
                continue;
            count++;
            sx += x; sy += y;
            sxx += (double)x * x; syy += (double)y * y; sxy += (double)x * y;
            if (x < minX) minX = x;
            if (x > maxX) maxX = x;
            if (y < minY) minY = y;
            if (y > maxY) maxY = y;
        }
    }
    if (count == 0)
        return 0;
    double cx = sx / count, cy = sy / count;
    double mxx = sxx / count - cx * cx, myy = syy / count - cy * cy, mxy = sxy / count - cx * cy;
    resW = maxX - minX + 1;
    resH = maxY - minY + 1;
    resX = cx - (FRAME_W - 1) / 2.0;
    resY = cy - (FRAME_H - 1) / 2.0;
    resA = 0.5 * atan2(2 * mxy, mxx - myy) * 180.0 / M_PI;
    return count;
}

int CheckComp(const unsigned char *data, int hWnd, int dstWidth, int dstHeight)
{
    return Check(data);
}

int CheckNozzle(const unsigned char *data, int hWnd, int dstWidth, int dstHeight)
{
    return Check(data);
}

int CheckMark(const unsigned char *data, int hWnd, int dstWidth, int dstHeight, int markShape)
{
    int count = Check(data);
    if (count > 0)
    {
        resX += markOffsetX;
        resY += markOffsetY;
    }
    return count;
}

void GetOffset(double *w, double *h, double *ow, double *oh, double *a)
{
    *w = resW; *h = resH; *ow = resX; *oh = resY; *a = resA;
}

void SetThreshold(int v) { threshold = v; }
void SetCompAngle(double a) { compAngle = a; }
void SetMarkVisionOffsetXY(double x, double y) { markOffsetX = x; markOffsetY = y; }
void SetThresLevel(double t) { thresLevel = t; }
void SetDistLevel(double d) { distLevel = d; }
void SetFilterEn(int f) { filterEn = f; }
void SetShowPosEn(int sp) { showPosEn = sp; }
void SetLengthTolerance(double l) { lengthTolerance = l; }
void SetAngleTolerance(double a) { angleTolerance = a; }
void SetColorSelect(int c) { colorSelect = c; }
void Release(void) { }
