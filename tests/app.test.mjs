// End-to-end tests: the app started the README's way, driven in Debian's Chromium.
import { test, before, after } from 'node:test';
import assert from 'node:assert/strict';
import { spawn } from 'node:child_process';
import { readFile } from 'node:fs/promises';
import { fileURLToPath } from 'node:url';
import { chromium } from 'playwright-core';

const url = 'http://127.0.0.1:5000/';
const root = fileURLToPath(new URL('..', import.meta.url));
let server, browser;

before(async () => {
    server = spawn('dotnet', ['run', '--project', 'src', '--urls', url], { cwd: root, detached: true, stdio: 'ignore' });
    for (let i = 0; ; i++) {
        try { if ((await fetch(url)).ok) break; } catch { }
        if (i > 300) throw new Error('the app did not start');
        await new Promise(r => setTimeout(r, 500));
    }
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium', headless: true,
        args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run',
            '--disable-background-networking', '--disable-component-update', '--disable-sync'],
    });
});

after(async () => {
    await browser?.close();
    if (server) process.kill(-server.pid);
});

// Opens "/" and waits until the signature pad is armed and the logo, which moves it, has loaded.
// Failed requests are collected.
async function openForm() {
    const page = await browser.newPage();
    page.failed = [];
    page.on('response', r => { if (r.status() >= 400) page.failed.push(r.url()); });
    await page.goto(url);
    await page.waitForSelector('#canvas canvas');
    await page.waitForFunction(() => document.getElementById('imgLogo').naturalWidth > 0);
    return page;
}

const inkedPixels = page => page.$eval('#canvas canvas', c => {
    const data = c.getContext('2d').getImageData(0, 0, c.width, c.height).data;
    let n = 0;
    for (let i = 3; i < data.length; i += 4) if (data[i]) n++;
    return n;
});

async function stroke(page) {
    const canvas = page.locator('#canvas canvas');
    await canvas.scrollIntoViewIfNeeded();
    const box = await canvas.boundingBox();
    await page.mouse.move(box.x + 20, box.y + box.height / 2);
    await page.mouse.down();
    for (let i = 1; i <= 10; i++) await page.mouse.move(box.x + 20 + i * 30, box.y + box.height / 2 + (i % 2 ? 30 : -30));
    await page.mouse.up();
}

// The page re-arms the pad a moment after a button click, so strokes are tried until one draws.
async function signUntilInked(page) {
    for (let i = 0; i < 20 && await inkedPixels(page) === 0; i++) {
        await stroke(page);
        await page.waitForTimeout(100);
    }
    assert.ok(await inkedPixels(page) > 0, 'the pad takes strokes');
}

async function waitUntilBlank(page) {
    await page.waitForFunction(() => {
        const c = document.querySelector('#canvas canvas');
        return c.getContext('2d').getImageData(0, 0, c.width, c.height).data.every((v, i) => i % 4 !== 3 || v === 0);
    });
}

const entries = {
    Name: 'Allround Versicherung', InsuranceNo: 'VS-4711', CaseNo: 'SN-0815', OpponentName: 'Erika Gegner',
    OpponentLicPlate: 'AB-C 123', DamageDay: '01.12.2026', DamageLoc: 'Musterstadt', VictimsName: 'Hans Opfer',
    ReportNo: 'WG-444-99',
};

async function fillAll(page) {
    for (const [id, value] of Object.entries(entries)) await page.fill('#' + id, value);
}

test('the form opens at / with its fields, boxes, buttons and logo, and keeps what is typed', async () => {
    const page = await openForm();
    assert.equal(await page.textContent('h2'), 'Abtretungserklärung');
    assert.equal(await page.locator('input[type=text]').count(), 9);
    assert.equal(await page.inputValue('#ReportNo'), 'WG-444-');
    assert.equal(await page.locator('input[type=checkbox]').count(), 4);
    assert.deepEqual(await page.locator('button').allTextContents().then(t => t.map(s => s.trim())),
        ['Unterschrift löschen', 'Neues Formular', 'Speichern']);
    await page.fill('#Name', 'Allround Versicherung');
    await page.check('#Checkbox1');
    assert.equal(await page.inputValue('#Name'), 'Allround Versicherung');
    assert.ok(await page.isChecked('#Checkbox1'));
    assert.deepEqual(page.failed, []);
    await page.close();
});

test('signing draws on the pad, "Unterschrift löschen" empties it and it takes a new stroke', async () => {
    const page = await openForm();
    await stroke(page);
    assert.ok(await inkedPixels(page) > 0);
    await page.click('text=Unterschrift löschen');
    await waitUntilBlank(page);
    await signUntilInked(page);
    await page.close();
});

test('"Neues Formular" empties the fields, restores WG-444-, unticks the boxes and clears the pad', async () => {
    const page = await openForm();
    await fillAll(page);
    for (let i = 1; i <= 4; i++) await page.check('#Checkbox' + i);
    await stroke(page);
    await page.click('text=Neues Formular');
    await page.waitForFunction(() => document.getElementById('ReportNo').value === 'WG-444-');
    for (const id of Object.keys(entries).filter(id => id !== 'ReportNo')) assert.equal(await page.inputValue('#' + id), '', id);
    for (let i = 1; i <= 4; i++) assert.equal(await page.isChecked('#Checkbox' + i), false);
    await waitUntilBlank(page);
    await signUntilInked(page);
    await page.close();
});

test('"Speichern" saves the filled form as <plate>.pdf, or doc.pdf without a plate', async () => {
    const page = await openForm();
    await fillAll(page);
    await page.check('#Checkbox1');
    await page.check('#Checkbox3');
    await stroke(page);
    const save = async () => {
        const [download] = await Promise.all([page.waitForEvent('download'), page.click('text=Speichern')]);
        return download;
    };
    // The page's call after the PDF, doNothing, must come only once the PDF is saved.
    await page.evaluate(() => {
        const f = window.exampleJsFunctions;
        window.calls = [];
        for (const name of ['savePDF', 'doNothing']) { const g = f[name]; f[name] = (...a) => { calls.push(name); return g(...a); }; }
    });
    const download = await save();
    assert.equal(download.suggestedFilename(), 'AB-C 123.pdf');
    await page.waitForFunction(() => calls.includes('doNothing'));
    assert.deepEqual(await page.evaluate(() => calls), ['savePDF', 'doNothing']);
    const pdf = (await readFile(await download.path())).toString('latin1');
    for (const value of Object.values(entries)) assert.ok(pdf.includes(`(${value}) Tj`), value);
    for (const label of ['Vers. des Unfallgegners:', 'Kennz. des Unfallgegners:', 'Name des Geschädigten:', 'Gutachten-Nr.:'])
        assert.ok(pdf.includes(`(${label}) Tj`), label);
    assert.ok(pdf.includes('Das Sachverständigenbüro berechnet sein Honorar'), 'declaration text');
    const now = new Date();
    const today = [now.getDate(), now.getMonth() + 1].map(n => String(n).padStart(2, '0')).join('.') + '.' + now.getFullYear();
    assert.ok(pdf.includes(`(${today},) Tj`), 'date');
    assert.equal(pdf.match(/ re\nB\n/g)?.length, 2, 'filled boxes');
    assert.equal(pdf.match(/ re\nS\n/g)?.length, 2, 'outlined boxes');
    assert.equal(pdf.match(/ Do\n/g)?.length, 2, 'logo and signature');

    await page.fill('#OpponentLicPlate', '');
    assert.equal((await save()).suggestedFilename(), 'doc.pdf');
    await page.close();
});
