/*
 * Stand-in for the native FFT library AD_FFT.dll that the program imports
 * (FFT_DLL.cs); it computes the spectrum with FFTW.
 *
 * Each call takes the luminance of a picture, computes its 2-D discrete
 * Fourier transform, and writes log(1 + |F|) scaled to 0..255, with the zero
 * frequency moved to the centre (w/2, h/2), in the same layout as the source.
 */
#include <fftw3.h>
#include <math.h>
#include <pthread.h>
#include <stddef.h>

/* The FFTW planner is not thread-safe; executing a plan is. */
static pthread_mutex_t plan_lock = PTHREAD_MUTEX_INITIALIZER;

/* src and dst hold w*h pixels of bpp bytes (1 = grey, 3 = B,G,R). */
static int spectrum(const unsigned char *src, unsigned char *dst,
                    int w, int h, int bpp)
{
    int hw = w / 2 + 1;            /* columns of the half spectrum */
    double *in = fftw_alloc_real((size_t)w * h);
    fftw_complex *out = fftw_alloc_complex((size_t)hw * h);
    double *mag = fftw_alloc_real((size_t)hw * h);
    fftw_plan plan = NULL;
    double max = 0.0;
    int ret = -1;

    if (in == NULL || out == NULL || mag == NULL)
        goto done;
    pthread_mutex_lock(&plan_lock);
    plan = fftw_plan_dft_r2c_2d(h, w, in, out, FFTW_ESTIMATE);
    pthread_mutex_unlock(&plan_lock);
    if (plan == NULL)
        goto done;

    for (size_t i = 0; i < (size_t)w * h; i++) {
        const unsigned char *p = src + i * bpp;
        in[i] = bpp == 3 ? 0.114 * p[0] + 0.587 * p[1] + 0.299 * p[2] : p[0];
    }
    fftw_execute(plan);

    for (size_t i = 0; i < (size_t)hw * h; i++) {
        mag[i] = log1p(sqrt(out[i][0] * out[i][0] + out[i][1] * out[i][1]));
        if (mag[i] > max)
            max = mag[i];
    }

    /* Pixel (x, y) shows frequency (u, v) = (x - w/2, y - h/2) mod (w, h);
       columns past the half spectrum use |F(u, v)| = |F(-u, -v)|. */
    for (int y = 0; y < h; y++) {
        int v = (y - h / 2 + h) % h;
        for (int x = 0; x < w; x++) {
            int u = (x - w / 2 + w) % w;
            double m = u < hw ? mag[(size_t)v * hw + u]
                              : mag[(size_t)((h - v) % h) * hw + (w - u)];
            unsigned char g = max > 0.0 ? (unsigned char)(m * 255.0 / max + 0.5)
                                        : 0;
            unsigned char *q = dst + ((size_t)y * w + x) * bpp;
            for (int c = 0; c < bpp; c++)
                q[c] = g;
        }
    }
    ret = 0;

done:
    if (plan != NULL) {
        pthread_mutex_lock(&plan_lock);
        fftw_destroy_plan(plan);
        pthread_mutex_unlock(&plan_lock);
    }
    if (mag != NULL)
        fftw_free(mag);
    if (out != NULL)
        fftw_free(out);
    if (in != NULL)
        fftw_free(in);
    return ret;
}

int AD_FFT_RGB24(unsigned char *src, unsigned char *dst, int w, int h)
{
    if (src == NULL || dst == NULL || w <= 0 || h <= 0)
        return -1;
    return spectrum(src, dst, w, h, 3);
}

int AD_FFT_Gray8(unsigned char *src, unsigned char *dst, int w, int h)
{
    if (src == NULL || dst == NULL || w <= 0 || h <= 0)
        return -1;
    return spectrum(src, dst, w, h, 1);
}

int FFT_DLLInvoke(void)
{
    return 0;
}
