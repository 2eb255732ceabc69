/*
 * Stand-in for the part of Windows CE's coredll that PowerNotification calls, built as
 * libcoredll.so for Mono's DllImport("coredll.dll"). The system's part, posting power broadcasts,
 * is played by a caller of WriteMsgQueue.
 *
 * A queue is named; CreateMsgQueue with the name of an open queue opens that same queue, as on CE.
 * Messages are kept in order, at most MaxMessages of at most MaxMessage bytes each.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define WAIT_OBJECT_0 0x0u
#define WAIT_TIMEOUT 0x102u
#define INFINITE 0xFFFFFFFFu

typedef struct {
	uint32_t size;
	uint32_t flags;
	uint32_t max_messages;
	uint32_t max_message;
	int32_t read_access;
} MSGQUEUEOPTIONS;

typedef struct message {
	struct message *next;
	uint32_t length;
	unsigned char data[];
} message;

typedef struct queue {
	struct queue *next;
	char *name;
	uint32_t max_messages;
	uint32_t max_message;
	uint32_t count;
	message *first;
	message *last;
	pthread_cond_t changed;
} queue;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static queue *queues;

/* Waits until the queue holds a message or the time-out in milliseconds runs out; holds the lock. */
static int wait_for_message(queue *q, uint32_t milliseconds)
{
	struct timespec until;

	clock_gettime(CLOCK_REALTIME, &until);
	until.tv_sec += milliseconds / 1000;
	until.tv_nsec += (long)(milliseconds % 1000) * 1000000;
	if (until.tv_nsec >= 1000000000) {
		until.tv_sec++;
		until.tv_nsec -= 1000000000;
	}
	while (!q->first) {
		if (milliseconds == INFINITE)
			pthread_cond_wait(&q->changed, &lock);
		else if (pthread_cond_timedwait(&q->changed, &lock, &until))
			return q->first != NULL;
	}
	return 1;
}

void *CreateMsgQueue(const char *name, MSGQUEUEOPTIONS *options)
{
	queue *q;

	pthread_mutex_lock(&lock);
	for (q = queues; q; q = q->next)
		if (name && q->name && !strcmp(q->name, name))
			break;
	if (!q) {
		q = calloc(1, sizeof(queue));
		q->name = name ? strdup(name) : NULL;
		q->max_messages = options->max_messages;
		q->max_message = options->max_message;
		pthread_cond_init(&q->changed, NULL);
		q->next = queues;
		queues = q;
	}
	pthread_mutex_unlock(&lock);
	return q;
}

/* Registers the queue for power broadcasts, which a caller of WriteMsgQueue posts here. */
void *RequestPowerNotifications(void *handle, uint32_t flags)
{
	(void)flags;
	return handle;
}

uint32_t WaitForSingleObject(void *handle, int32_t milliseconds)
{
	queue *q = handle;
	int ready;

	pthread_mutex_lock(&lock);
	ready = wait_for_message(q, (uint32_t)milliseconds);
	pthread_mutex_unlock(&lock);
	return ready ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
}

int32_t ReadMsgQueue(void *handle, void *buffer, uint32_t buffer_size, uint32_t *bytes_read,
		     int32_t milliseconds, uint32_t *flags)
{
	queue *q = handle;
	message *m;

	pthread_mutex_lock(&lock);
	if (!wait_for_message(q, (uint32_t)milliseconds) || q->first->length > buffer_size) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	m = q->first;
	q->first = m->next;
	if (!q->first)
		q->last = NULL;
	q->count--;
	pthread_mutex_unlock(&lock);

	memcpy(buffer, m->data, m->length);
	*bytes_read = m->length;
	*flags = 0;
	free(m);
	return 1;
}

/* Posts one message, such as a power broadcast: message, power-state flags at offset 4, and on. */
int32_t WriteMsgQueue(void *handle, const void *buffer, uint32_t data_size, int32_t milliseconds,
		      uint32_t flags)
{
	queue *q = handle;
	message *m;

	(void)milliseconds;
	(void)flags;
	if (!q || data_size > q->max_message)
		return 0;
	pthread_mutex_lock(&lock);
	if (q->count >= q->max_messages) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	m = malloc(sizeof(message) + data_size);
	m->next = NULL;
	m->length = data_size;
	memcpy(m->data, buffer, data_size);
	if (q->last)
		q->last->next = m;
	else
		q->first = m;
	q->last = m;
	q->count++;
	pthread_cond_signal(&q->changed);
	pthread_mutex_unlock(&lock);
	return 1;
}
