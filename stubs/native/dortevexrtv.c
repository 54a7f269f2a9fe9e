/*
 * Stand-in for the capture card's driver library DortevexRTV.dll that the
 * program loads (RTV_DLL.cs, RTV_WDM.cs): a simulated card (device 0) of 4
 * ports, each with 4 inputs (channels), that produces test pictures.
 *
 * Each port keeps its settings (image config, colour and video format,
 * geometry, selected channels, GPIO, trigger) and reads them back.
 * Capture_Start runs a worker thread per port that, about 30 times a second,
 * draws the next selected channel's test picture in the current size and
 * colour format, sets the interrupt status to 1 << (channel + 1) and calls
 * the program's callback with the frame. The picture is a gradient tinted per
 * channel, a bar moving from frame to frame, colour bars at the bottom and
 * blocks at the top left counting port + 1 and channel + 1; brightness,
 * contrast, hue and saturation act on it. Save_File writes the latest frame
 * as TIFF, BMP or JPEG.
 *
 * Frames are double buffered: the worker draws into the back buffer and
 * swaps it to the front under the port's lock; Copy_Frame and Save_File read
 * the front one under the same lock. The lock is never held while the
 * callback runs.
 */
#define _GNU_SOURCE
#include <math.h>
#include <pthread.h>
#include <setjmp.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>
#include <jpeglib.h>            /* needs stdio.h first */
#include <tiffio.h>

#define EXPORT __attribute__((visibility("default")))

#define PORTS 4
#define CHANNELS 4
#define MAX_SIDE 4096
#define FRAME_MS 33

enum { BRIGHTNESS, CONTRAST, HUE, SATURATION_U, SATURATION_V, NOTCH, CONFIGS };
/* A port's image config at power-on: the decoder's usual values, which give
   the plain test picture. Hue is a signed byte; 0 turns nothing. */
static const uint8_t usual[CONFIGS] = { 128, 124, 0, 127, 90, 0 };
enum { Y8, RGB32, RGB24, RGB565, RGB555, UYVY422, FORMATS };

typedef void (*callback_fn)(void *buffer, uint16_t port);

struct frame {
    uint8_t *data;
    size_t cap;                 /* bytes allocated */
    size_t size;                /* bytes used: stride * h, 0 = no frame */
    int w, h, stride, format;
};

struct port {
    pthread_mutex_t lock;
    pthread_cond_t wake;
    uint8_t config[CONFIGS];
    uint8_t color_format, video_format, gpio;
    uint32_t geo[6];            /* x/y offset, x/y active, x/y scale */
    uint16_t channels;          /* selected channel mask */
    uint16_t signal;            /* channels with a video signal */
    uint32_t int_status;
    callback_fn callback;
    uint16_t trigger_interval;
    uint32_t trigger_count;
    int kicked;                 /* a trigger asks for the next frame now */

    pthread_t thread;
    int have_thread;            /* thread started and not yet joined */
    unsigned run;               /* bumped to stop the current worker */
    uint32_t frames_left;       /* 0xFFFFFFFF = until stopped */
    uint32_t frame_no;
    int last_channel;

    struct frame frames[2];
    int front;
};

static struct port ports[PORTS];
static uint8_t card_start = 0, card_ports = PORTS;  /* device 0's ports */
static uint8_t eeprom[256];
static pthread_mutex_t eeprom_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t once = PTHREAD_ONCE_INIT;

static const int std_size[6][2] = {
    {640, 480}, {768, 576}, {320, 240}, {384, 288}, {160, 120}, {192, 144}
};
static const int bytes_per_pixel[FORMATS] = {1, 4, 3, 2, 2, 2};

static void setup(void)
{
    pthread_condattr_t attr;

    pthread_condattr_init(&attr);
    pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
    for (int i = 0; i < PORTS; i++) {
        struct port *p = &ports[i];
        pthread_mutex_init(&p->lock, NULL);
        pthread_cond_init(&p->wake, &attr);
        memcpy(p->config, usual, CONFIGS);
        p->color_format = RGB565;
        p->video_format = 0;
        p->geo[2] = std_size[0][0];
        p->geo[3] = std_size[0][1];
        p->geo[4] = p->geo[2];
        p->geo[5] = p->geo[3];
        p->channels = 1;
        p->signal = (1 << CHANNELS) - 1;
        p->last_channel = CHANNELS - 1;
    }
    pthread_condattr_destroy(&attr);
    memset(eeprom, 0xFF, sizeof eeprom);
    eeprom[0x81] = PORTS;
    eeprom[0x82] = CHANNELS;
}

static struct port *port_of(uint16_t no)
{
    pthread_once(&once, setup);
    return no < PORTS ? &ports[no] : NULL;
}

static int clamp(int v, int lo, int hi)
{
    return v < lo ? lo : v > hi ? hi : v;
}

/* ---- frame buffers ---- */

/* Grows f to n bytes. Buffers are mapped below 2 GiB where the system allows,
 * in case the program keeps the address in a 32-bit int. */
static int reserve(struct frame *f, size_t n)
{
    void *m;

    if (f->cap >= n)
        return 0;
    m = mmap(NULL, n, PROT_READ | PROT_WRITE,
             MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (m == MAP_FAILED)
        m = mmap(NULL, n, PROT_READ | PROT_WRITE,
                 MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
    if (m == MAP_FAILED)
        return -1;
    if (f->data != NULL)
        munmap(f->data, f->cap);
    f->data = m;
    f->cap = n;
    return 0;
}

/* Size of the frames the port produces now (caller holds the lock). */
static void frame_size(const struct port *p, int *w, int *h)
{
    if (p->video_format <= 1) {
        *w = (int)p->geo[2];
        *h = (int)p->geo[3];
    } else {
        *w = std_size[p->video_format][0];
        *h = std_size[p->video_format][1];
    }
}

/* ---- test picture ---- */

struct scene {
    int w, h, port, channel;
    uint32_t frame_no;
    int bright, contrast, sat_u, sat_v, hue_cos, hue_sin;
};

struct colour {
    int y, u, v;                /* u, v centred on 0 */
    uint8_t r, g, b;            /* the same, decoded as the program does */
};

static const uint8_t tints[CHANNELS][3] = {
    {255, 64, 64}, {64, 255, 64}, {64, 64, 255}, {255, 255, 64}
};
static const uint8_t bars[8][3] = {
    {255, 255, 255}, {255, 255, 0}, {0, 255, 255}, {0, 255, 0},
    {255, 0, 255}, {255, 0, 0}, {0, 0, 255}, {0, 0, 0}
};

/* The picture is drawn from a palette: the channel's tint at 256 levels,
 * the 8 colour bars, black, white and the moving bar's grey. */
enum { BARS = 256, BLACK = BARS + 8, WHITE, GREY, PALETTE };

static void palette_rgb(int channel, int i, int rgb[3])
{
    for (int k = 0; k < 3; k++) {
        if (i < BARS)
            rgb[k] = tints[channel][k] * i / 255;
        else if (i < BLACK)
            rgb[k] = bars[i - BARS][k];
        else
            rgb[k] = i == BLACK ? 0 : i == WHITE ? 255 : 235;
    }
}

/* The palette index of the picture at (x, y). */
static int pattern(const struct scene *s, int x, int y)
{
    int block = s->h / 12 > 2 ? s->h / 12 : 2;
    int bar_w = s->w / 16 > 1 ? s->w / 16 : 1;
    int bar_x = (int)(s->frame_no * 8 % (uint32_t)s->w);

    if (x < 9 * block && y < 5 * block) {
        /* counters: port + 1 blocks, below them channel + 1 blocks */
        int row = y / block, col = x / block;
        int on = col % 2 == 1 && ((row == 1 && col / 2 < s->port + 1) ||
                                  (row == 3 && col / 2 < s->channel + 1));
        return on ? WHITE : BLACK;
    }
    if (y >= s->h - s->h / 6)
        return BARS + x * 8 / s->w;
    if ((x - bar_x + s->w) % s->w < bar_w)
        return GREY;
    return ((x + y) / 2 + (int)(s->frame_no * 4)) & 255;
}

/* The program's decoding: B = Y + 1.77 U, G = Y - 0.344 U - 0.714 V,
 * R = Y + 1.403 V. */
static void yuv_to_rgb(int y, int u, int v, uint8_t *r, uint8_t *g, uint8_t *b)
{
    *r = (uint8_t)clamp(y + 359 * v / 256, 0, 255);
    *g = (uint8_t)clamp(y - (88 * u + 183 * v) / 256, 0, 255);
    *b = (uint8_t)clamp(y + 453 * u / 256, 0, 255);
}

/* Converts to Y, U, V and applies brightness, contrast, hue and saturation. */
static struct colour adjust(const struct scene *s, const int rgb[3])
{
    int r = rgb[0], g = rgb[1], b = rgb[2];
    int y = (77 * r + 150 * g + 29 * b) / 256;
    int u = (-43 * r - 85 * g + 128 * b) / 256;
    int v = (128 * r - 107 * g - 21 * b) / 256;
    int hu = (u * s->hue_cos - v * s->hue_sin) / 256;
    int hv = (u * s->hue_sin + v * s->hue_cos) / 256;
    struct colour o;

    o.y = clamp((y - 128) * s->contrast / usual[CONTRAST] + 128 + s->bright - 128, 0, 255);
    o.u = clamp(hu * s->sat_u / usual[SATURATION_U], -128, 127);
    o.v = clamp(hv * s->sat_v / usual[SATURATION_V], -128, 127);
    yuv_to_rgb(o.y, o.u, o.v, &o.r, &o.g, &o.b);
    return o;
}

static void pack_row(uint8_t *out, const struct colour *px, int w, int format)
{
    for (int x = 0; x < w; x++) {
        uint8_t r = px[x].r, g = px[x].g, b = px[x].b;
        unsigned word;

        if (format == UYVY422) {
            if (x % 2 == 0) {
                int u = px[x].u, v = px[x].v;
                if (x + 1 < w) {
                    u = (u + px[x + 1].u) / 2;
                    v = (v + px[x + 1].v) / 2;
                }
                out[2 * x] = (uint8_t)(u + 128);
                out[2 * x + 1] = (uint8_t)px[x].y;
                if (x + 1 < w)
                    out[2 * x + 2] = (uint8_t)(v + 128);
            } else {
                out[2 * x + 1] = (uint8_t)px[x].y;
            }
            continue;
        }
        if (format == Y8) {
            out[x] = (uint8_t)px[x].y;
            continue;
        }
        switch (format) {
        case RGB32:
            out[4 * x] = b;
            out[4 * x + 1] = g;
            out[4 * x + 2] = r;
            out[4 * x + 3] = 255;
            break;
        case RGB24:
            out[3 * x] = b;
            out[3 * x + 1] = g;
            out[3 * x + 2] = r;
            break;
        case RGB565:
        case RGB555:
            if (format == RGB565)
                word = (r >> 3) << 11 | (g >> 2) << 5 | b >> 3;
            else
                word = (r >> 3) << 10 | (g >> 3) << 5 | b >> 3;
            out[2 * x] = (uint8_t)word;
            out[2 * x + 1] = (uint8_t)(word >> 8);
            break;
        }
    }
}

static int render(struct frame *f, const struct scene *s, int format)
{
    int stride = (s->w * bytes_per_pixel[format] + 3) & ~3;
    struct colour *px = malloc(sizeof *px * s->w);
    struct colour palette[PALETTE];

    if (px == NULL || reserve(f, (size_t)stride * s->h) != 0) {
        free(px);
        return -1;
    }
    for (int i = 0; i < PALETTE; i++) {
        int rgb[3];
        palette_rgb(s->channel, i, rgb);
        palette[i] = adjust(s, rgb);
    }
    for (int y = 0; y < s->h; y++) {
        uint8_t *row = f->data + (size_t)y * stride;
        for (int x = 0; x < s->w; x++)
            px[x] = palette[pattern(s, x, y)];
        memset(row, 0, stride);
        pack_row(row, px, s->w, format);
    }
    free(px);
    f->w = s->w;
    f->h = s->h;
    f->stride = stride;
    f->format = format;
    f->size = (size_t)stride * s->h;
    return 0;
}

/* ---- capture thread ---- */

static int next_channel(struct port *p)
{
    for (int i = 1; i <= CHANNELS; i++) {
        int c = (p->last_channel + i) % CHANNELS;
        if (p->channels & (1 << c))
            return c;
    }
    return 0;
}

/* Waits until the next frame is due at *t (one frame time after the last
 * one was due), or less if stopped or triggered. */
static void wait_frame(struct port *p, unsigned run, struct timespec *t)
{
    struct timespec now;

    clock_gettime(CLOCK_MONOTONIC, &now);
    t->tv_nsec += FRAME_MS * 1000000L;
    if (t->tv_nsec >= 1000000000L) {
        t->tv_sec++;
        t->tv_nsec -= 1000000000L;
    }
    if (t->tv_sec < now.tv_sec ||
        (t->tv_sec == now.tv_sec && t->tv_nsec < now.tv_nsec))
        *t = now;               /* late: do not try to catch up */
    pthread_mutex_lock(&p->lock);
    while (p->run == run && !p->kicked &&
           pthread_cond_timedwait(&p->wake, &p->lock, t) == 0)
        ;
    p->kicked = 0;
    pthread_mutex_unlock(&p->lock);
}

struct worker {
    struct port *port;
    unsigned run;               /* the port's run number it belongs to */
};

static void *capture(void *arg)
{
    struct port *p = ((struct worker *)arg)->port;
    unsigned run = ((struct worker *)arg)->run;
    int no = (int)(p - ports);
    struct timespec due;

    free(arg);
    clock_gettime(CLOCK_MONOTONIC, &due);
    for (;;) {
        struct scene s;
        struct frame *back;
        callback_fn cb;
        void *data;
        int format;
        double angle;

        pthread_mutex_lock(&p->lock);
        if (p->run != run || p->frames_left == 0) {
            pthread_mutex_unlock(&p->lock);
            break;
        }
        s.port = no;
        s.channel = next_channel(p);
        s.frame_no = p->frame_no;
        frame_size(p, &s.w, &s.h);
        s.bright = p->config[BRIGHTNESS];
        s.contrast = p->config[CONTRAST];
        s.sat_u = p->config[SATURATION_U];
        s.sat_v = p->config[SATURATION_V];
        angle = (int8_t)p->config[HUE] * M_PI / 128;
        format = p->color_format;
        back = &p->frames[1 - p->front];
        pthread_mutex_unlock(&p->lock);

        s.hue_cos = (int)lround(256 * cos(angle));
        s.hue_sin = (int)lround(256 * sin(angle));
        if (render(back, &s, format) != 0)
            break;

        pthread_mutex_lock(&p->lock);
        if (p->run != run) {
            pthread_mutex_unlock(&p->lock);
            break;
        }
        p->front = 1 - p->front;
        p->last_channel = s.channel;
        p->int_status = 1u << (s.channel + 1);
        p->frame_no++;
        if (p->frames_left != 0xFFFFFFFFu)
            p->frames_left--;
        cb = p->callback;
        data = p->frames[p->front].data;
        pthread_mutex_unlock(&p->lock);

        if (cb != NULL)
            cb(data, (uint16_t)no);
        wait_frame(p, run, &due);
    }
    return NULL;
}

/* Stops the port's worker and waits for it, unless called from the worker
 * itself (from the callback): then it ends when the callback returns. */
static void stop(struct port *p)
{
    pthread_t t;
    int have;

    pthread_mutex_lock(&p->lock);
    p->run++;
    pthread_cond_broadcast(&p->wake);
    t = p->thread;
    have = p->have_thread;
    p->have_thread = 0;
    pthread_mutex_unlock(&p->lock);
    if (!have)
        return;
    if (pthread_equal(t, pthread_self()))
        pthread_detach(t);
    else
        pthread_join(t, NULL);
}

/* ---- saving ---- */

/* The front frame as 8-bit R, G, B rows (top-down, w * 3 bytes each). */
static uint8_t *front_rgb(struct port *p, int *w, int *h)
{
    struct frame *f;
    uint8_t *rgb = NULL;

    pthread_mutex_lock(&p->lock);
    f = &p->frames[p->front];
    if (f->size != 0)
        rgb = malloc((size_t)f->w * f->h * 3);
    if (rgb == NULL) {
        pthread_mutex_unlock(&p->lock);
        return NULL;
    }
    for (int y = 0; y < f->h; y++) {
        const uint8_t *in = f->data + (size_t)y * f->stride;
        uint8_t *out = rgb + (size_t)y * f->w * 3;
        for (int x = 0; x < f->w; x++, out += 3) {
            const uint8_t *q = in + x * bytes_per_pixel[f->format];
            unsigned word = f->format == RGB565 || f->format == RGB555 ?
                            (unsigned)(q[0] | q[1] << 8) : 0;
            int u, v;

            switch (f->format) {
            case Y8:
                out[0] = out[1] = out[2] = in[x];
                break;
            case RGB32:
            case RGB24:
                out[0] = q[2];
                out[1] = q[1];
                out[2] = q[0];
                break;
            case RGB565:
                out[0] = (uint8_t)((word >> 11 & 31) * 255 / 31);
                out[1] = (uint8_t)((word >> 5 & 63) * 255 / 63);
                out[2] = (uint8_t)((word & 31) * 255 / 31);
                break;
            case RGB555:
                out[0] = (uint8_t)((word >> 10 & 31) * 255 / 31);
                out[1] = (uint8_t)((word >> 5 & 31) * 255 / 31);
                out[2] = (uint8_t)((word & 31) * 255 / 31);
                break;
            case UYVY422:
                q = in + (x & ~1) * 2;
                u = q[0] - 128;
                v = (x | 1) < f->w ? q[2] - 128 : 0;   /* odd width */
                yuv_to_rgb(in[2 * x + 1], u, v, &out[0], &out[1], &out[2]);
                break;
            }
        }
    }
    *w = f->w;
    *h = f->h;
    pthread_mutex_unlock(&p->lock);
    return rgb;
}

static void put_le(uint8_t *b, uint32_t v, int n)
{
    for (int i = 0; i < n; i++)
        b[i] = (uint8_t)(v >> (8 * i));
}

static int save_bmp(const char *name, const uint8_t *rgb, int w, int h)
{
    int stride = (w * 3 + 3) & ~3;
    uint8_t head[54] = {'B', 'M'};
    uint8_t *row = calloc(1, stride);
    FILE *f = fopen(name, "wb");
    int ok = row != NULL && f != NULL;

    put_le(head + 2, 54 + (uint32_t)stride * h, 4);   /* file size */
    put_le(head + 10, 54, 4);                          /* pixel offset */
    put_le(head + 14, 40, 4);                          /* BITMAPINFOHEADER */
    put_le(head + 18, (uint32_t)w, 4);
    put_le(head + 22, (uint32_t)h, 4);                 /* bottom-up */
    put_le(head + 26, 1, 2);                           /* planes */
    put_le(head + 28, 24, 2);                          /* bits per pixel */
    put_le(head + 34, (uint32_t)stride * h, 4);        /* image size */
    put_le(head + 38, 2835, 4);                        /* 72 dpi */
    put_le(head + 42, 2835, 4);
    if (ok)
        ok = fwrite(head, sizeof head, 1, f) == 1;
    for (int y = h - 1; ok && y >= 0; y--) {
        const uint8_t *in = rgb + (size_t)y * w * 3;
        for (int x = 0; x < w; x++) {
            row[3 * x] = in[3 * x + 2];
            row[3 * x + 1] = in[3 * x + 1];
            row[3 * x + 2] = in[3 * x];
        }
        ok = fwrite(row, stride, 1, f) == 1;
    }
    if (f != NULL && fclose(f) != 0)
        ok = 0;
    free(row);
    return ok ? 0 : -1;
}

/* libjpeg's default error handler exits the process; jump back instead. */
struct jpeg_failure {
    struct jpeg_error_mgr mgr;
    jmp_buf back;
};

static void jpeg_fail(j_common_ptr cinfo)
{
    longjmp(((struct jpeg_failure *)cinfo->err)->back, 1);
}

static int save_jpeg(const char *name, const uint8_t *rgb, int w, int h,
                     int quality)
{
    struct jpeg_compress_struct c;
    struct jpeg_failure err;
    FILE *volatile f = fopen(name, "wb");

    if (f == NULL)
        return -1;
    c.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jpeg_fail;
    if (setjmp(err.back)) {
        jpeg_destroy_compress(&c);
        fclose(f);
        return -1;
    }
    jpeg_create_compress(&c);
    jpeg_stdio_dest(&c, f);
    c.image_width = (JDIMENSION)w;
    c.image_height = (JDIMENSION)h;
    c.input_components = 3;
    c.in_color_space = JCS_RGB;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, quality > 0 ? clamp(quality, 1, 100) : 75, TRUE);
    jpeg_start_compress(&c, TRUE);
    while (c.next_scanline < c.image_height) {
        JSAMPROW row = (JSAMPROW)(rgb + (size_t)c.next_scanline * w * 3);
        jpeg_write_scanlines(&c, &row, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    return fclose(f) == 0 ? 0 : -1;
}

static int save_tiff(const char *name, const uint8_t *rgb, int w, int h)
{
    TIFF *t = TIFFOpen(name, "w");
    int ok = t != NULL;

    if (!ok)
        return -1;
    TIFFSetField(t, TIFFTAG_IMAGEWIDTH, (uint32_t)w);
    TIFFSetField(t, TIFFTAG_IMAGELENGTH, (uint32_t)h);
    TIFFSetField(t, TIFFTAG_BITSPERSAMPLE, 8);
    TIFFSetField(t, TIFFTAG_SAMPLESPERPIXEL, 3);
    TIFFSetField(t, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
    TIFFSetField(t, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
    TIFFSetField(t, TIFFTAG_COMPRESSION, COMPRESSION_NONE);
    TIFFSetField(t, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(t, 0));
    for (int y = 0; ok && y < h; y++)
        ok = TIFFWriteScanline(t, (void *)(rgb + (size_t)y * w * 3),
                               (uint32_t)y, 0) == 1;
    TIFFClose(t);
    return ok ? 0 : -1;
}

/* ---- exports ---- */

/* Calls that the program never makes, or that need no state. */
#define NOTHING(name, ...) \
    EXPORT int name(__VA_ARGS__) { return 0; }

NOTHING(DortevexRTV_Software_Reset, uint16_t port)
NOTHING(DortevexRTV_Read_Serial, uint16_t port)
NOTHING(DortevexRTV_Get_Version, uint16_t port)
NOTHING(DortevexRTV_Capture_Config, uint16_t port)
NOTHING(DortevexRTV_Sync_Grab, uint16_t port)
NOTHING(DortevexRTV_Set_GPIO_Int_Logic, uint16_t port)
NOTHING(DortevexRTV_Set_LED_Sts, uint16_t port)
NOTHING(DortevexRTV_Set_Int_Event, uint16_t port)
NOTHING(DortevexRTV_Set_WDT, uint16_t port)
NOTHING(DortevexRTV_Get_Frame, uint16_t port)
NOTHING(FENVEVIA_Read_EEPROMEx, uint16_t device)
NOTHING(FENVEVIA_Write_EEPROMEx, uint16_t device)

EXPORT int DortevexRTV_Initial(uint16_t port)
{
    return port_of(port) != NULL ? 0 : -1;
}

EXPORT int DortevexRTV_Close(uint16_t port)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    stop(p);
    pthread_mutex_lock(&p->lock);
    p->callback = NULL;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_Card_Info(uint16_t device, uint8_t *start_port,
                                     uint8_t *total_port, uint8_t *type,
                                     uint8_t *channels)
{
    pthread_once(&once, setup);
    if (device != 0 || !start_port || !total_port || !type || !channels)
        return -1;
    *start_port = card_start;
    *total_port = card_ports;
    *type = 4;
    *channels = CHANNELS;
    return 0;
}

EXPORT int DortevexRTV_Set_Image_Config(uint16_t port, int32_t index,
                                        uint8_t value)
{
    struct port *p = port_of(port);

    if (p == NULL || index < 0 || index >= CONFIGS)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->config[index] = value;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_Image_Config(uint16_t port, int32_t index,
                                        uint8_t *value)
{
    struct port *p = port_of(port);

    if (p == NULL || index < 0 || index >= CONFIGS || value == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    *value = p->config[index];
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Set_Color_Format(uint16_t port, uint8_t format)
{
    struct port *p = port_of(port);

    if (p == NULL || format >= FORMATS)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->color_format = format;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_Color_Format(uint16_t port, uint8_t *format)
{
    struct port *p = port_of(port);

    if (p == NULL || format == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    *format = p->color_format;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Set_Video_Format(uint16_t port, uint8_t format)
{
    struct port *p = port_of(port);

    if (p == NULL || format > 5)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->video_format = format;
    if (format <= 1) {          /* full size: the standard's default */
        p->geo[0] = p->geo[1] = 0;
        p->geo[2] = p->geo[4] = std_size[format][0];
        p->geo[3] = p->geo[5] = std_size[format][1];
    }
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_Video_Format(uint16_t port, uint8_t *format)
{
    struct port *p = port_of(port);

    if (p == NULL || format == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    *format = p->video_format;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Set_Image_Geometric(uint16_t port, uint32_t x_offset,
                                           uint32_t y_offset, uint32_t x_active,
                                           uint32_t y_active, uint32_t x_scale,
                                           uint32_t y_scale)
{
    struct port *p = port_of(port);

    if (p == NULL || x_active < 1 || x_active > MAX_SIDE ||
        y_active < 1 || y_active > MAX_SIDE)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->geo[0] = x_offset;
    p->geo[1] = y_offset;
    p->geo[2] = x_active;
    p->geo[3] = y_active;
    p->geo[4] = x_scale;
    p->geo[5] = y_scale;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Capture_Start(uint16_t port, uint32_t count)
{
    struct port *p = port_of(port);
    struct worker *w;
    int err;

    if (p == NULL)
        return -1;
    stop(p);
    w = malloc(sizeof *w);
    if (w == NULL)
        return -2;
    pthread_mutex_lock(&p->lock);
    p->frames_left = count;
    p->kicked = 0;
    w->port = p;
    w->run = p->run;
    err = pthread_create(&p->thread, NULL, capture, w);
    p->have_thread = err == 0;
    pthread_mutex_unlock(&p->lock);
    if (err != 0)
        free(w);
    return err == 0 ? 0 : -2;
}

EXPORT int DortevexRTV_Capture_Stop(uint16_t port)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    stop(p);
    return 0;
}

EXPORT int DortevexRTV_Select_Channel(uint16_t port, uint16_t mask)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->channels = mask & ((1 << CHANNELS) - 1);
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Set_GPIO_Sts(uint16_t port, uint8_t status)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->gpio = status;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_GPIO_Sts(uint16_t port, uint8_t *status)
{
    struct port *p = port_of(port);

    if (p == NULL || status == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    *status = p->gpio;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Write_EEPROM(uint16_t device, uint8_t address,
                                    uint8_t value)
{
    pthread_once(&once, setup);
    if (device != 0)
        return -1;
    pthread_mutex_lock(&eeprom_lock);
    eeprom[address] = value;
    pthread_mutex_unlock(&eeprom_lock);
    return 0;
}

EXPORT int DortevexRTV_Read_EEPROM(uint16_t device, uint8_t address,
                                   uint8_t *value)
{
    pthread_once(&once, setup);
    if (device != 0 || value == NULL)
        return -1;
    pthread_mutex_lock(&eeprom_lock);
    *value = eeprom[address];
    pthread_mutex_unlock(&eeprom_lock);
    return 0;
}

EXPORT int DortevexRTV_Set_Callback(uint16_t port, callback_fn cb)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->callback = cb;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Get_Int_Status(uint16_t port, uint32_t *status)
{
    struct port *p = port_of(port);

    if (p == NULL || status == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    *status = p->int_status;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

EXPORT int DortevexRTV_Trigger_Config(uint16_t port, uint16_t interval)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->trigger_interval = interval;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

/* Bit i of the mask fires port i: counted, and a capturing port draws its
 * next frame at once. */
EXPORT int DortevexRTV_Trigger_Start(uint16_t device, uint16_t mask)
{
    pthread_once(&once, setup);
    if (device != 0)
        return -1;
    for (int i = 0; i < PORTS; i++) {
        struct port *p = &ports[i];
        if (!(mask & (1 << i)))
            continue;
        pthread_mutex_lock(&p->lock);
        p->trigger_count++;
        p->kicked = 1;
        pthread_cond_broadcast(&p->wake);
        pthread_mutex_unlock(&p->lock);
    }
    return 0;
}

EXPORT int DortevexRTV_Save_File(uint16_t port, const char *name, int32_t type,
                                 int32_t quality)
{
    struct port *p = port_of(port);
    uint8_t *rgb;
    int w, h, ret;

    if (p == NULL || name == NULL || type < 0 || type > 2)
        return -1;
    rgb = front_rgb(p, &w, &h);
    if (rgb == NULL)
        return -2;
    if (type == 1)
        ret = save_bmp(name, rgb, w, h);
    else if (type == 2)
        ret = save_jpeg(name, rgb, w, h, quality);
    else
        ret = save_tiff(name, rgb, w, h);
    free(rgb);
    return ret != 0 ? -3 : 0;
}

EXPORT int DortevexRTV_Copy_Frame(uint16_t port, void *dest, uint32_t count)
{
    struct port *p = port_of(port);
    struct frame *f;
    int ret = -2;

    if (p == NULL || dest == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    f = &p->frames[p->front];
    if (f->size != 0) {
        memcpy(dest, f->data, count < f->size ? count : f->size);
        ret = 0;
    }
    pthread_mutex_unlock(&p->lock);
    return ret;
}

EXPORT int DortevexRTV_Detect_Video_Format(uint16_t port, uint8_t *std)
{
    struct port *p = port_of(port);
    int selected;

    if (p == NULL || std == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    selected = p->channels != 0 ? p->channels : 1;
    *std = (selected & p->signal) ? (p->video_format % 2 ? 2 : 1) : 0;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

/* ---- stand-in queries and controls for tests (no such calls on the card) */

EXPORT int DortevexRTV_Stub_Get_Trigger(uint16_t port, uint32_t *count,
                                        uint16_t *interval)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    if (count != NULL)
        *count = p->trigger_count;
    if (interval != NULL)
        *interval = p->trigger_interval;
    pthread_mutex_unlock(&p->lock);
    return 0;
}

/* Which of the port's channels have a video signal (bit per channel). */
EXPORT int DortevexRTV_Stub_Set_Signal(uint16_t port, uint16_t mask)
{
    struct port *p = port_of(port);

    if (p == NULL)
        return -1;
    pthread_mutex_lock(&p->lock);
    p->signal = mask & ((1 << CHANNELS) - 1);
    pthread_mutex_unlock(&p->lock);
    return 0;
}

/* The ports device 0 reports: a start port and a count within the 4 ports,
 * as on a machine where another card holds the ports before it. */
EXPORT int DortevexRTV_Stub_Set_Card(uint8_t start_port, uint8_t total_port)
{
    if (total_port == 0 || start_port + total_port > PORTS)
        return -1;
    card_start = start_port;
    card_ports = total_port;
    return 0;
}
